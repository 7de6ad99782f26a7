// Stand-in for the app's backend shop and billing: Shopping/, Order/ and DiscountsCard/ endpoints (payments never complete).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReaderServer
{
    internal static class ShopApi
    {
        const string NotPaid = "支付未完成";

        static string StateDesc(int state)
        {
            return state == Store.Paid ? "已支付" : state == Store.Cancelled ? "已取消" : "未支付";
        }

        /// <summary>An order as CStringExt.GetAllOrderInfo reads it (OrderLists inside).</summary>
        static object OrderJson(Store s, Order o)
        {
            return new Dictionary<string, object>
            {
                ["Id"] = o.Id.ToString(),
                ["OrderNum"] = o.OrderNum,
                ["CreateTime"] = o.CreateTime,
                ["PayTime"] = o.PayTime,
                ["OrderState"] = o.OrderState,
                ["PayState"] = o.OrderState == Store.Paid ? 2 : 1,
                ["PayStateDesc"] = StateDesc(o.OrderState),
                ["PayType"] = o.PayType,
                ["TotalPrice"] = o.TotalPrice.ToString("0.00"),
                ["OrderLists"] = o.BookIds.Select(id => s.FindBook(id)).Where(b => b != null).Select(b => new
                {
                    BookId = b.Id,
                    b.Name,
                    Price = b.Price.ToString("0.00"),
                    CategoryName = s.SubjectName(b.SubjectId),
                }).ToList(),
            };
        }

        /// <summary>
        /// An order for the books the user doesn't have yet. An order costing nothing completes at once;
        /// any other stays unpaid, as the billing stand-in never takes money.
        /// </summary>
        static Reply NewOrder(Store s, User user, IEnumerable<int> bookIds, string payType)
        {
            var books = bookIds.Distinct().Select(id => s.FindBook(id)).ToList();
            if (books.Count == 0 || books.Any(b => b == null))
                return Reply.Fail(1, "书籍不存在");
            books = books.Where(b => !s.HasBook(user, b) || b.Price <= 0 && !user.Access.ContainsKey(b.Id)).ToList();
            if (books.Count == 0)
                return Reply.Fail(1, "已购买");
            var order = new Order
            {
                Id = s.NextId(),
                UserId = user.Id,
                BookIds = books.Select(b => b.Id).ToList(),
                TotalPrice = books.Sum(b => b.Price),
                OrderState = Store.Unpaid,
                PayType = payType,
                CreateTime = Store.Now(),
            };
            order.OrderNum = DateTime.Now.ToString("yyyyMMddHHmmss") + order.Id.ToString("D4");
            s.Orders.Add(order);
            user.Cart.RemoveAll(id => order.BookIds.Contains(id));
            if (order.TotalPrice <= 0)
                s.Complete(order, user);
            return Reply.Ok(OrderJson(s, order), order.OrderState == Store.Paid ? "领取成功" : "订单已提交");
        }

        static Order FindOrder(Store s, User user, string id)
        {
            return s.Orders.FirstOrDefault(o => o.UserId == user.Id && (o.Id.ToString() == id || o.OrderNum == id));
        }

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            map["Shopping/AddCart"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var book = s.FindBook(r.Int("Id"));
                if (book == null)
                    return Reply.Fail(1, "书籍不存在");
                if (s.HasBook(r.User, book))
                    return Reply.Fail(1, "已购买");
                if (r.User.Cart.Contains(book.Id))
                    return Reply.Fail(1, "已在购物车中");
                r.User.Cart.Add(book.Id);
                return Reply.Ok(new { Count = r.User.Cart.Count }, "已加入购物车");
            };

            map["Shopping/CartList"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                return Reply.Ok(r.User.Cart.Select(id => s.FindBook(id)).Where(b => b != null).Select(b => new
                {
                    b.Id,
                    BookId = b.Id,
                    b.Name,
                    b.Price,
                    CategoryName = s.SubjectName(b.SubjectId),
                    GradeName = s.GradeName(b.GradeId),
                    Imgurl = BookApi.ImageUrl(r, b),
                }).ToList());
            };

            map["Shopping/DeleteCart"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var ids = r.JList("list");
                r.User.Cart.RemoveAll(id => ids.Contains(id));
                return Reply.Ok(new { Count = r.User.Cart.Count }, "已删除");
            };

            map["Shopping/SubmitOrder"] = r => r.User == null ? Reply.NotSignedIn() : NewOrder(s, r.User, r.JList("list"), "");
            map["Shopping/ApplePayPreheat"] = r => r.User == null ? Reply.NotSignedIn() : NewOrder(s, r.User, r.JList("list"), "apple");
            map["Shopping/BuyBook"] = r => r.User == null ? Reply.NotSignedIn() : NewOrder(s, r.User, new[] { r.Int("Id") }, "");

            // Hands the host a payment request for the unpaid order; the host's payment answers "not paid".
            map["Shopping/Payment"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var order = FindOrder(s, r.User, r.F("orderId"));
                if (order == null)
                    return Reply.Fail(1, "订单不存在");
                if (order.OrderState != Store.Unpaid)
                    return Reply.Fail(1, "订单" + StateDesc(order.OrderState));
                order.PayType = r.F("payType");
                return Reply.Ok(new { OrderId = order.Id.ToString(), order.OrderNum, PayType = order.PayType, PayData = "sandbox&order=" + order.OrderNum + "&amount=" + order.TotalPrice.ToString("0.00") });
            };

            // The billing stand-in: a payment result is always "not paid" for an order still waiting for money.
            map["Shopping/PaymentResult"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var order = FindOrder(s, r.User, r.F("orderId"));
                if (order == null)
                    return Reply.Fail(1, "订单不存在");
                return Reply.Ok(new { OrderId = order.Id.ToString(), IsPay = order.OrderState == Store.Paid, PayState = order.OrderState == Store.Paid ? 2 : 1, PayStateDesc = StateDesc(order.OrderState) }, StateDesc(order.OrderState));
            };

            map["Shopping/RechargeUserCoins"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (!double.TryParse(r.F("Amount"), out double amount) || amount <= 0)
                    return Reply.Fail(1, "金额错误");
                var order = new Order { Id = s.NextId(), UserId = r.User.Id, TotalPrice = amount, OrderState = Store.Unpaid, PayType = r.F("payType"), CreateTime = Store.Now(), Coins = true };
                order.OrderNum = DateTime.Now.ToString("yyyyMMddHHmmss") + order.Id.ToString("D4");
                s.Orders.Add(order);
                return Reply.Ok(OrderJson(s, order), "订单已提交");
            };

            // Apple receipts can't be verified here, so these never mark anything paid.
            Func<Req, Reply> applePaid = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                return FindOrder(s, r.User, r.F("Id")) == null ? Reply.Fail(1, "订单不存在") : Reply.Fail(1, NotPaid);
            };
            map["Shopping/ApplePaySuccess"] = applePaid;
            map["Shopping/ApplePayAgain"] = applePaid;
            map["Shopping/AppleRechargeSuccess"] = applePaid;

            // Filters: OrderState / PayState "" or "0" mean any; pageIndex counts from 1.
            map["Order/GetOrders"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                IEnumerable<Order> orders = s.Orders.Where(o => o.UserId == r.User.Id && !o.Coins).OrderByDescending(o => o.Id);
                if (r.Int("OrderState") > 0)
                    orders = orders.Where(o => o.OrderState == r.Int("OrderState"));
                if (r.Int("PayState") > 0)
                    orders = orders.Where(o => (o.OrderState == Store.Paid ? 2 : 1) == r.Int("PayState"));
                int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 10;
                return Reply.Ok(orders.Skip((Math.Max(r.Int("pageIndex"), 1) - 1) * size).Take(size).Select(o => OrderJson(s, o)).ToList());
            };

            Func<Req, Reply> orderDetail = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var order = FindOrder(s, r.User, r.F("Id"));
                return order == null ? Reply.Fail(1, "订单不存在") : Reply.Ok(OrderJson(s, order));
            };
            map["Order/GetOrderDetail"] = orderDetail;
            map["Order/GetOrderById"] = orderDetail;

            map["Order/DeleteOrders"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var order = FindOrder(s, r.User, r.F("Id"));
                if (order == null)
                    return Reply.Fail(1, "订单不存在");
                s.Orders.Remove(order);
                return Reply.Ok(null, "订单已删除");
            };

            // Id is the status: "3" unused, "2" used, "1" expired.
            map["DiscountsCard/GetCard"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var cards = r.User.Cards.Where(c => s.CardStatus(c) == r.F("Id")).ToList();
                return Reply.Ok(cards.Select(c =>
                {
                    var coupon = s.Data.Coupons.First(k => k.Id == c.CouponId);
                    return new
                    {
                        Id = c.Id.ToString(),
                        DiscountsId = coupon.Id.ToString(),
                        coupon.FaceValue,
                        c.EndTime,
                        coupon.UseType,
                        coupon.Name,
                        Status = c.Status,
                        coupon.CardType,
                        coupon.Content,
                    };
                }).ToList());
            };

            // Id is the coupon (DiscountsId): the books it can be used on.
            map["DiscountsCard/GetHavingBook"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var coupon = s.Data.Coupons.FirstOrDefault(k => k.Id.ToString() == r.F("Id"));
                if (coupon == null)
                    return Reply.Fail(1, "体验券不存在");
                return Reply.Ok(coupon.BookIds.Select(id => s.FindBook(id)).Where(b => b != null).Select(b => new
                {
                    BookId = b.Id.ToString(),
                    BookName = b.Name,
                    CategoryId = b.SubjectId.ToString(),
                    CategoryName = s.SubjectName(b.SubjectId),
                    HavingBook = s.HasBook(r.User, b).ToString().ToLower(),
                    coupon.Platform,
                }).ToList());
            };

            // A trial coupon opens the chosen books for FaceValue days and is then used up.
            map["DiscountsCard/UseCard"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var card = r.User.Cards.FirstOrDefault(c => c.Id.ToString() == r.J("UserCardId"));
                if (card == null)
                    return Reply.Fail(1, "体验券不存在");
                if (s.CardStatus(card) != "3")
                    return Reply.Fail(1, card.Status == "2" ? "体验券已使用" : "体验券已过期");
                var coupon = s.Data.Coupons.First(k => k.Id == card.CouponId);
                var bookIds = r.JList("BookId");
                if (bookIds.Count == 0 || bookIds.Any(id => !coupon.BookIds.Contains(id)))
                    return Reply.Fail(1, "请选择可用的课程");
                int.TryParse(coupon.FaceValue, out int days);
                DateTime until = DateTime.Now.AddDays(days);
                foreach (int id in bookIds)
                    if (!r.User.Access.TryGetValue(id, out DateTime had) || had < until)
                        r.User.Access[id] = until;
                card.Status = "2";
                return Reply.Ok(null, "使用成功");
            };
        }
    }
}
