// Stand-in for the app's backend as the older pay, order and activation screens call it: adds to the shop's
// Shopping/BuyBook, Shopping/Payment and Order/GetOrderById replies the names those screens read, and answers
// Order/GetOrderList, Shopping/PluginsPayment and Book/BookActivate. Payments never complete here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReaderServer
{
    internal static class PayApi
    {
        /// <summary>The older screens' order status: 10 waiting for payment, 30 paid, 20 cancelled.</summary>
        static int OldStatus(Order o)
        {
            return o.OrderState == Store.Paid ? 30 : o.OrderState == Store.Cancelled ? 20 : 10;
        }

        static string OldStateDesc(Order o)
        {
            return o.OrderState == Store.Paid ? "已完成" : o.OrderState == Store.Cancelled ? "已取消" : "待支付";
        }

        static string PayWay(Order o)
        {
            return o.PayType == "1" ? "支付宝" : o.PayType == "0" ? "微信" : o.PayType;
        }

        static Order FindOrder(Store s, User user, string id)
        {
            return s.Orders.FirstOrDefault(o => o.UserId == user.Id && (o.Id.ToString() == id || o.OrderNum == id));
        }

        /// <summary>Runs the handler already on path, then lets more change its reply.</summary>
        static void Extend(Dictionary<string, Func<Req, Reply>> map, string path, Func<Req, Reply, Reply> more)
        {
            Func<Req, Reply> first = map[path];
            map[path] = r => more(r, first(r));
        }

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            // PayTipWindow reads the new order as orderTotal, orderId and orderIdentifyId.
            Extend(map, "Shopping/BuyBook", (r, reply) =>
            {
                if (reply.Code == 0 && reply.Data is Dictionary<string, object> d)
                {
                    d["orderTotal"] = d["TotalPrice"];
                    d["orderId"] = d["Id"];
                    d["orderIdentifyId"] = d["OrderNum"];
                }
                return reply;
            });

            // PayPanel hands data, the payment request, to the host's aliPayV2/wxPayV3 as it is.
            Extend(map, "Shopping/Payment", (r, reply) =>
            {
                if (reply.Code == 0 && reply.Data != null)
                    reply.Data = reply.Data.GetType().GetProperty("PayData").GetValue(reply.Data);
                return reply;
            });

            // TakeDetails: the pay screens read id, status, goodsName, Vendor, total and Imgurl.
            Extend(map, "Order/GetOrderById", (r, reply) =>
            {
                if (reply.Code == 0 && reply.Data is Dictionary<string, object> d)
                {
                    Order o = FindOrder(s, r.User, d["Id"].ToString());
                    var books = o.BookIds.Select(id => s.FindBook(id)).Where(b => b != null).ToList();
                    d["id"] = o.Id.ToString();
                    d["status"] = OldStatus(o);
                    d["goodsName"] = string.Join("、", books.Select(b => b.Name));
                    d["Vendor"] = books.Count > 0 ? books[0].Vendor : "";
                    d["total"] = o.TotalPrice.ToString("0.##");
                    d["Imgurl"] = books.Count > 0 ? BookApi.ImageUrl(r, books[0]) : "";
                }
                return reply;
            });

            // One row per order, newest first; OrderState "0" or "" means any; pageIndex counts from 0.
            map["Order/GetOrderList"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                IEnumerable<Order> orders = s.Orders.Where(o => o.UserId == r.User.Id && !o.Coins).OrderByDescending(o => o.Id);
                if (r.Int("OrderState") > 0)
                    orders = orders.Where(o => OldStatus(o) == r.Int("OrderState"));
                int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 15;
                return Reply.Ok(orders.Skip(Math.Max(r.Int("pageIndex"), 0) * size).Take(size).Select(o =>
                {
                    var books = o.BookIds.Select(id => s.FindBook(id)).Where(b => b != null).ToList();
                    return new Dictionary<string, object>
                    {
                        ["orderID"] = o.Id.ToString(),
                        ["BookId"] = books.Count > 0 ? books[0].Id : 0,
                        ["BookName"] = string.Join("、", books.Select(b => b.Name)),
                        ["BookPicUrl"] = books.Count > 0 ? BookApi.ImageUrl(r, books[0]) : "",
                        ["Publisher"] = books.Count > 0 ? books[0].Vendor : "",
                        ["PayPrice"] = o.TotalPrice.ToString("0.##"),
                        ["OrderTime"] = o.CreateTime.Replace(' ', 'T'),
                        ["PayState"] = o.OrderState == Store.Paid,
                        ["PayStateDesc"] = OldStateDesc(o),
                        ["OrderNo"] = o.OrderNum,
                        ["PayWay"] = PayWay(o),
                        ["SerialNumber"] = o.OrderState == Store.Paid ? o.OrderNum : "",
                    };
                }).ToList());
            };

            // The code picture to scan for an order still waiting for payment.
            map["Shopping/PluginsPayment"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                Order o = FindOrder(s, r.User, r.F("orderId"));
                if (o == null)
                    return Reply.Fail(1, "订单不存在");
                if (o.OrderState != Store.Unpaid)
                    return Reply.Fail(1, "订单" + OldStateDesc(o));
                return Reply.Ok(new { orderId = o.Id.ToString(), barcodeUrl = r.Base + "img/qr/" + o.OrderNum + ".png" });
            };

            // A code the server issued for this book, not used yet, opens the book for good and is used up.
            map["Book/BookActivate"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                Book book = s.FindBook(r.Int("bookId"));
                if (book == null)
                    return Reply.Fail(1, "书籍不存在");
                var code = s.Data.ActivationCodes.FirstOrDefault(c => c.Code == r.F("code") && c.BookIds.Contains(book.Id));
                if (code == null || code.Used)
                    return Reply.Fail(1, "激活码无效");
                code.Used = true;
                r.User.Access[book.Id] = DateTime.MaxValue;
                return Reply.Ok(null, "激活成功");
            };
        }
    }
}
