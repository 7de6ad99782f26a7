// Stand-in for the app's backend: knowledge-point search by keyword, learning progress and favourites (the older screens' Book/ endpoints).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReaderServer
{
    internal static class HomeApi
    {
        /// <summary>The part of a book's points the user has read, 0..1.</summary>
        static double Percent(User user, Book b)
        {
            var points = b.Sections.SelectMany(x => x.Lessons).SelectMany(l => l.Points).ToList();
            return points.Count == 0 ? 0 : (double)points.Count(p => user.Read.Contains(p.Id)) / points.Count;
        }

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            // Suggestions and search results: points whose name or book name holds the key; pages count from 0.
            map["Book/GetKnowledgeKeyName"] = r =>
            {
                string key = r.F("key");
                int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 10;
                var hits = s.AllPoints().Where(e => key.Length > 0 && (e.point.Name.Contains(key) || e.book.Name.Contains(key)))
                    .Skip(Math.Max(r.Int("pageIndex"), 0) * size).Take(size);
                return Reply.Ok(hits.Select(e => (object)new Dictionary<string, object>
                {
                    ["kid"] = e.point.Id,
                    ["name"] = e.point.Name,
                    ["bookid"] = e.book.Id,
                    ["bookname"] = e.book.Name,
                    ["imgurl"] = BookApi.ImageUrl(r, e.book),
                }).ToList());
            };

            // Each book the user has read in: its progress and the furthest point read (in the book's order).
            map["Book/GetLearnProgress"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var list = new List<object>();
                foreach (var b in s.Data.Books.OrderBy(x => x.Sort))
                {
                    var last = s.AllPoints().Where(e => e.book == b && r.User.Read.Contains(e.point.Id)).Select(e => e.point).LastOrDefault();
                    if (last == null)
                        continue;
                    list.Add(new Dictionary<string, object>
                    {
                        ["Id"] = b.Id,
                        ["Name"] = b.Name,
                        ["Percent"] = Math.Round(Percent(r.User, b), 2),
                        ["LastNode"] = new Dictionary<string, object>
                        {
                            ["Id"] = last.Id,
                            ["Name"] = last.Name,
                            ["ImgUrl"] = BookApi.ImageUrl(r, b),
                            ["BookNodeUrl"] = "",
                        },
                    });
                }
                return Reply.Ok(list);
            };

            // Favourite points by book, then section and lesson (BookDir → Children → Children).
            map["Book/GetLearnCollection"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var list = new List<object>();
                foreach (var b in s.Data.Books.OrderBy(x => x.Sort))
                {
                    var sections = new List<object>();
                    foreach (var sec in b.Sections)
                    {
                        var lessons = new List<object>();
                        foreach (var les in sec.Lessons)
                        {
                            var points = les.Points.Where(p => r.User.Favorites.Contains(p.Id)).Select(p => (object)new Dictionary<string, object>
                            {
                                ["Id"] = p.Id,
                                ["PId"] = les.Id,
                                ["Name"] = p.Name,
                                ["BookNodeUrl"] = "",
                                ["Percent"] = r.User.Read.Contains(p.Id) ? 1 : 0,
                            }).ToList();
                            if (points.Count > 0)
                                lessons.Add(new Dictionary<string, object> { ["Name"] = les.Name, ["Children"] = points });
                        }
                        if (lessons.Count > 0)
                            sections.Add(new Dictionary<string, object> { ["Name"] = sec.Name, ["Children"] = lessons });
                    }
                    if (sections.Count > 0)
                        list.Add(new Dictionary<string, object> { ["Name"] = b.Name, ["BookDir"] = sections });
                }
                return Reply.Ok(list);
            };

            Func<Req, bool, Reply> favour = (r, add) =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                int id = r.Int("BookNodeId");
                if (s.FindPoint(id).point == null)
                    return Reply.Fail(1, "知识点不存在");
                if (add && !r.User.Favorites.Contains(id))
                    r.User.Favorites.Add(id);
                else if (!add && !r.User.Favorites.Remove(id))
                    return Reply.Fail(1, "未收藏");
                return Reply.Ok(new { BookNodeId = id }, add ? "已收藏" : "已取消收藏");
            };
            map["Book/AddBookNodeToMyFavorList"] = r => favour(r, true);
            map["Book/CancelFavorList"] = r => favour(r, false);
        }
    }
}
