// Stand-in for the app's backend catalogue: Book/, BookDir/, BookNode/, Ad/, ViewRecord/ and Game/ endpoints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ReaderServer
{
    internal static class BookApi
    {
        static readonly System.Text.Json.JsonSerializerOptions Relaxed = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ImageUrl(Req r, Book b) { return r.Base + b.Image; }

        /// <summary>A book cell as the older home, course and book screens read it (GetHomePageBook).</summary>
        static object BookCell(Store s, Req r, Book b)
        {
            bool has = s.HasBook(r.User, b);
            return new Dictionary<string, object>
            {
                ["Id"] = b.Id,
                ["Name"] = b.Name,
                ["Imgurl"] = ImageUrl(r, b),
                ["IsLock"] = !has,
                ["IsBuy"] = has,
                ["Price"] = b.Price,
                ["VendorName"] = b.Vendor,
                ["DisplayOrder"] = b.Sort,
                ["CategoryId"] = b.SubjectId,
                ["CategoryName"] = s.SubjectName(b.SubjectId),
                ["GradeId"] = b.GradeId,
                ["GradeName"] = s.GradeName(b.GradeId),
            };
        }

        static int Readers(Store s, int pointId) { return s.PointReaders.TryGetValue(pointId, out int n) ? n : 0; }

        /// <summary>A knowledge point as the search and hot lists read it (CStringExt.GetSearchInfo / GetHomePageHotKnowledgeInfo).</summary>
        static object PointCell(Store s, Book b, Point p)
        {
            return new Dictionary<string, object>
            {
                ["Id"] = p.Id,
                ["Name"] = p.Name,
                ["BookId"] = b.Id,
                ["BookName"] = b.Name,
                ["CategoryName"] = s.SubjectName(b.SubjectId),
                ["GradeId"] = b.GradeId,
                ["GradeName"] = s.GradeName(b.GradeId),
                ["SemesterName"] = s.SemesterName(b.SemesterId),
                ["UserCount"] = Readers(s, p.Id),
                ["Free"] = b.Price <= 0 || p.Free,
                ["ComplexLevel"] = p.ComplexLevel,
            };
        }

        /// <summary>The book tree as Book/GetBookDetail gives it (CStringExt.GetBookInfo / GetChapterInfo / GetLessonInfo).</summary>
        static object BookDetail(Store s, Req r, Book b)
        {
            bool has = s.HasBook(r.User, b);
            var chapters = new List<object>();
            foreach (var sec in b.Sections)
            {
                var lessons = new List<object>();
                foreach (var les in sec.Lessons)
                {
                    var points = les.Points.Select(p => Node(p.Id, p.Name, "", b.Id, les.Id, p.ComplexLevel, s.PointLocked(r.User, b, p), true, null)).ToList();
                    lessons.Add(Node(les.Id, les.Name, les.Description, b.Id, sec.Id, "0", !has && !les.Points.Any(p => p.Free), false, points));
                }
                chapters.Add(Node(sec.Id, sec.Name, sec.Description, b.Id, 0, "0", !has && !sec.Lessons.SelectMany(l => l.Points).Any(p => p.Free), false, lessons));
            }
            return new Dictionary<string, object>
            {
                ["Id"] = b.Id,
                ["Name"] = b.Name,
                ["CategoryId"] = b.SubjectId,
                ["Category"] = new { Id = b.SubjectId, Name = s.SubjectName(b.SubjectId) },
                ["ShortDescription"] = b.Description,
                ["FullDescription"] = b.Description,
                ["MetaKeywords"] = b.Name,
                ["BuyExpirationDays"] = "365",
                ["OrderMinimumQuantity"] = "1",
                ["OrderMaximumQuantity"] = "1",
                ["DisableBuyButton"] = has,
                ["Price"] = b.Price,
                ["OldPrice"] = b.OldPrice,
                ["DiscountsStartDateTime"] = "",
                ["DiscountsEndDateTime"] = "",
                ["Sort"] = b.Sort.ToString(),
                ["Published"] = true,
                ["Discounts"] = "",
                ["GradeId"] = b.GradeId.ToString(),
                ["SemesterId"] = b.SemesterId.ToString(),
                ["Semester"] = s.SemesterName(b.SemesterId),
                ["IsValid"] = true,
                ["IsBuy"] = has,
                ["IsLock"] = !has,
                ["VendorName"] = b.Vendor,
                ["Imgurl"] = ImageUrl(r, b),
                ["BookImages"] = new[] { new { Url = ImageUrl(r, b) } },
                ["Chapter"] = chapters,
            };
        }

        // "Free" and "IsLock" carry the same lock flag: CStringExt reads a chapter's Free but a lesson's or point's IsLock.
        static object Node(int id, string name, string description, int bookId, int parentId, string level, bool locked, bool last, List<object> children)
        {
            return new Dictionary<string, object>
            {
                ["Id"] = id,
                ["Name"] = name,
                ["Description"] = description,
                ["BookId"] = bookId,
                ["ParentId"] = parentId,
                ["ComplexLevel"] = level,
                ["Published"] = true,
                ["Code"] = id.ToString(),
                ["Free"] = !locked,
                ["IsLock"] = locked,
                ["LastNode"] = last,
                ["BookModels"] = "",
                ["IsValid"] = true,
                ["Sort"] = id,
                ["ChildNode"] = children ?? new List<object>(),
            };
        }

        /// <summary>The book tree as the older catalogue reads it (BookDir/GetBookDir: Children, IsLock, IsRead, PriceRanges).</summary>
        static object BookDir(Store s, Req r, Book b)
        {
            var sections = new List<object>();
            foreach (var sec in b.Sections)
            {
                var lessons = new List<object>();
                foreach (var les in sec.Lessons)
                {
                    var points = les.Points.Select(p => (object)new Dictionary<string, object>
                    {
                        ["Id"] = p.Id,
                        ["Name"] = p.Name,
                        ["Description"] = "",
                        ["IsLock"] = s.PointLocked(r.User, b, p),
                        ["IsRead"] = r.User != null && r.User.Read.Contains(p.Id),
                        ["BookNodeUrl"] = "",
                        ["PriceRanges"] = b.Price,
                        ["ComplexLevel"] = int.TryParse(p.ComplexLevel, out int level) ? level : 0,
                        ["isFocus"] = r.User != null && r.User.Favorites.Contains(p.Id),
                    }).ToList();
                    lessons.Add(new Dictionary<string, object>
                    {
                        ["Id"] = les.Id,
                        ["Name"] = les.Name,
                        ["Description"] = les.Description,
                        ["IsRead"] = r.User != null && les.Points.All(p => r.User.Read.Contains(p.Id)),
                        ["IsLock"] = les.Points.All(p => s.PointLocked(r.User, b, p)),
                        ["PriceRanges"] = b.Price,
                        ["Children"] = points,
                    });
                }
                sections.Add(new Dictionary<string, object>
                {
                    ["Id"] = sec.Id,
                    ["Name"] = sec.Name,
                    ["Description"] = sec.Description,
                    ["ImgUrl"] = ImageUrl(r, b),
                    ["IsLock"] = sec.Lessons.SelectMany(l => l.Points).All(p => s.PointLocked(r.User, b, p)),
                    ["Children"] = lessons,
                });
            }
            return sections;
        }

        static List<T> Page<T>(IEnumerable<T> items, int pageIndex, int pageSize)
        {
            if (pageSize <= 0)
                pageSize = 10;
            return items.Skip(Math.Max(pageIndex, 0) * pageSize).Take(pageSize).ToList();
        }

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            // Older screens: GetHomePageBook(category, page from 0, size[, grade]) or GetHomePageBook(bookId).
            map["Book/GetHomePageBook"] = r =>
            {
                IEnumerable<Book> books = s.Data.Books.OrderBy(b => b.Sort);
                if (r.Int("BookId") > 0)
                    books = books.Where(b => b.Id == r.Int("BookId"));
                else
                {
                    if (r.Int("CategoryId") > 0)
                        books = books.Where(b => b.SubjectId == r.Int("CategoryId"));
                    if (r.Int("GradeId") > 0)
                        books = books.Where(b => b.GradeId == r.Int("GradeId"));
                    books = Page(books, r.Int("pageIndex"), r.Int("pageSize"));
                }
                return Reply.Ok(books.Select(b => BookCell(s, r, b)).ToList());
            };

            // Subjects with books in the grade; GradeId 0 lists every subject.
            map["Book/GetCategoryList"] = r =>
            {
                int grade = r.Int("GradeId");
                var subjects = s.Data.Subjects.Where(c => grade == 0 || s.Data.Books.Any(b => b.SubjectId == c.Id && b.GradeId == grade));
                return Reply.Ok(subjects.Select(c => new { id = c.Id, name = c.Name }).ToList());
            };

            map["Book/GetHomeBookList"] = r =>
            {
                IEnumerable<Book> books = s.Data.Books.OrderBy(b => b.Sort);
                if (r.Int("GradeId") > 0)
                    books = books.Where(b => b.GradeId == r.Int("GradeId"));
                if (r.Int("CategoryId") > 0)
                    books = books.Where(b => b.SubjectId == r.Int("CategoryId"));
                if (r.Int("Count") > 0)
                    books = books.Take(r.Int("Count"));
                return Reply.Ok(books.Select(b => (object)new Dictionary<string, object>
                {
                    ["Id"] = b.Id,
                    ["Name"] = b.Name,
                    ["CategoryId"] = b.SubjectId,
                    ["CategoryName"] = s.SubjectName(b.SubjectId),
                    ["GradeId"] = b.GradeId,
                    ["GradeName"] = s.GradeName(b.GradeId),
                    ["SemesterName"] = s.SemesterName(b.SemesterId),
                    ["PointCount"] = b.Sections.SelectMany(x => x.Lessons).SelectMany(l => l.Points).Count(),
                    ["LearningNumber"] = s.Data.Users.Count(u => s.AllPoints().Any(e => e.book == b && u.Read.Contains(e.point.Id))),
                    ["IsFree"] = b.Price <= 0,
                    ["Price"] = b.Price,
                    ["Imgurl"] = ImageUrl(r, b),
                }).ToList());
            };

            map["Book/HotBookNode"] = r =>
            {
                int count = r.Int("count") > 0 ? r.Int("count") : 10;
                var points = s.AllPoints().OrderByDescending(e => Readers(s, e.point.Id)).ThenBy(e => e.point.Id).Take(count);
                return Reply.Ok(points.Select(e => PointCell(s, e.book, e.point)).ToList());
            };

            // Pages count from 1 here, as the newer screens send them (0 is taken as 1).
            map["Book/SearchBookNode"] = r =>
            {
                string key = r.F("keyword");
                var points = s.AllPoints().Where(e => key.Length > 0 && (e.point.Name.Contains(key) || e.book.Name.Contains(key)));
                return Reply.Ok(Page(points, Math.Max(r.Int("pageIndex"), 1) - 1, r.Int("pageSize")).Select(e => PointCell(s, e.book, e.point)).ToList());
            };

            map["Book/GetBookDetail"] = r =>
            {
                var book = s.FindBook(r.Int("Id"));
                return book == null ? Reply.Fail(1, "书籍不存在") : Reply.Ok(BookDetail(s, r, book));
            };

            map["BookDir/GetBookDir"] = r =>
            {
                var book = s.FindBook(r.Int("Bookid"));
                return book == null ? Reply.Fail(1, "书籍不存在") : Reply.Ok(BookDir(s, r, book));
            };

            // PostMgr.GetQueryBook posts a JSON filter: GradeId, CategoryId, SemesterId, pageIndex (from 1), pageSize.
            map["Book/GetBookList"] = r =>
            {
                IEnumerable<Book> books = s.Data.Books.OrderBy(b => b.Sort);
                if (int.TryParse(r.J("GradeId"), out int grade) && grade > 0)
                    books = books.Where(b => b.GradeId == grade);
                if (int.TryParse(r.J("CategoryId"), out int cate) && cate > 0)
                    books = books.Where(b => b.SubjectId == cate);
                if (int.TryParse(r.J("SemesterId"), out int sem) && sem > 0)
                    books = books.Where(b => b.SemesterId == sem);
                int.TryParse(r.J("pageIndex"), out int pageIndex);
                int.TryParse(r.J("pageSize"), out int pageSize);
                var page = Page(books, Math.Max(pageIndex, 1) - 1, pageSize);
                return Reply.Ok(page.Select((b, i) => (object)new Dictionary<string, object>
                {
                    ["Number"] = i + 1,
                    ["id"] = b.Id,
                    ["Name"] = b.Name,
                    ["CategoryName"] = s.SubjectName(b.SubjectId),
                    ["GradeName"] = s.GradeName(b.GradeId),
                    ["DictionariesName"] = s.SemesterName(b.SemesterId),
                    ["BookNodesCount"] = b.Sections.SelectMany(x => x.Lessons).SelectMany(l => l.Points).Count().ToString(),
                    ["Imgurl"] = ImageUrl(r, b),
                    ["Price"] = b.Price,
                }).ToList());
            };

            // The knowledge point's content. Purchase check: a locked point answers -3 without a signed-in
            // user and -2 for a user who has not bought the book (CGameManager.ResolverJsonData).
            Func<Req, int, Reply> knowledge = (r, id) =>
            {
                var (book, point) = s.FindPoint(id);
                if (point == null)
                    return Reply.Fail(1, "知识点不存在");
                if (s.PointLocked(r.User, book, point))
                    return r.User == null ? Reply.Fail(-3, "请先登录") : Reply.Fail(-2, "请先购买本书");
                var content = s.Data.Contents.FirstOrDefault(c => c.PointId == id);
                if (content == null)
                    return Reply.Fail(1, "该知识点暂无内容");
                return Reply.Ok(new Dictionary<string, object>
                {
                    ["Id"] = point.Id,
                    ["Name"] = point.Name,
                    ["BookId"] = book.Id,
                    ["BookName"] = book.Name,
                    ["ComplexLevel"] = point.ComplexLevel,
                    ["SubjectName"] = content.SubjectName,
                    ["WebGltfUrl"] = content.WebGltfUrl.Replace("{base}", r.Base),
                    ["U3DJson"] = content.U3DJson == null ? "" : content.U3DJson.ToJsonString(Relaxed).Replace("{base}", r.Base),
                });
            };
            map["Book/GetBookKnowledge"] = r => knowledge(r, r.Int("id"));
            map["BookNode/GetJsonData"] = r => knowledge(r, r.Int("Id"));

            Func<Req, bool, Reply> read = (r, start) =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                int id = r.Int("BookNodeId");
                if (s.FindPoint(id).point == null)
                    return Reply.Fail(1, "知识点不存在");
                if (start && r.User.Read.Add(id))
                    s.PointReaders[id] = Readers(s, id) + 1;
                return Reply.Ok(new { BookNodeId = id, UserCount = Readers(s, id) });
            };
            map["Book/StartReadBook"] = r => read(r, true);
            map["Book/EndReadBook"] = r => read(r, false);

            map["Book/GetBookNodeSubjects"] = r =>
                Reply.Ok(s.Data.Questions.Where(q => q.PointId == r.Int("Id")).Select(q => new { q.Id, q.Title, q.Options }).ToList());

            map["Book/AnswerSubjects"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                var question = s.Data.Questions.FirstOrDefault(q => q.Id == r.Int("subjectId"));
                if (question == null)
                    return Reply.Fail(1, "题目不存在");
                return Reply.Ok(new { question.Id, question.Answer, IsTrue = r.F("istrue") == "true" });
            };

            map["Ad/GetAdPic"] = r =>
            {
                var ads = s.Data.Ads.Where(a => r.Int("Type") == 0 || a.Type == r.Int("Type"));
                return Reply.Ok(Page(ads, Math.Max(r.Int("pageIndex"), 1) - 1, r.Int("pageSize"))
                    .Select(a => new { a.Id, a.Type, a.Name, ImgUrl = a.ImgUrl.Replace("{base}", r.Base), a.Url }).ToList());
            };

            map["ViewRecord/StartRecord"] = r =>
            {
                int id = s.NextId();
                s.Records[id] = DateTime.Now;
                return Reply.Ok(new { Id = id });
            };

            map["ViewRecord/EndRecord"] = r =>
            {
                if (!s.Records.Remove(r.Int("Id"), out DateTime start))
                    return Reply.Fail(1, "记录不存在");
                return Reply.Ok(new { Id = r.Int("Id"), Seconds = (int)(DateTime.Now - start).TotalSeconds });
            };

            map["Game/SaveGameStatus"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (!s.GameScores.TryGetValue(r.F("Name"), out var scores))
                    s.GameScores[r.F("Name")] = scores = new Dictionary<int, int>();
                scores[r.User.Id] = Math.Max(scores.TryGetValue(r.User.Id, out int best) ? best : 0, r.Int("Score"));
                return Reply.Ok(new { Score = scores[r.User.Id] });
            };

            map["Game/GetGameRanks"] = r =>
            {
                if (!s.GameScores.TryGetValue(r.F("name"), out var scores))
                    scores = new Dictionary<int, int>();
                int num = r.Int("num") > 0 ? r.Int("num") : 10;
                var ranks = scores.OrderByDescending(p => p.Value).Take(num).Select((p, i) => new
                {
                    Rank = i + 1,
                    UserName = s.Data.Users.FirstOrDefault(u => u.Id == p.Key)?.FullName ?? "",
                    Score = p.Value,
                }).ToList();
                return Reply.Ok(ranks);
            };
        }
    }
}
