// Stand-in for the app's backend data: the seed read from data.json and the in-memory state built on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ReaderServer
{
    internal class Named
    {
        public int Id;
        public string Name;
    }

    internal class Point
    {
        public int Id;
        public string Name;
        public string ComplexLevel = "0";
        public bool Free;
        // The textbook picture the AR camera recognises for this point ("" when it has none).
        public string ArImage = "";
    }

    internal class Lesson
    {
        public int Id;
        public string Name;
        public string Description = "";
        public List<Point> Points = new List<Point>();
    }

    internal class Section
    {
        public int Id;
        public string Name;
        public string Description = "";
        public List<Lesson> Lessons = new List<Lesson>();
    }

    internal class Book
    {
        public int Id;
        public string Name;
        public int SubjectId;
        public int GradeId;
        public int SemesterId;
        public double Price;
        public double OldPrice;
        public string Vendor = "";
        public int Sort;
        public string Image = "";
        public string Description = "";
        public List<Section> Sections = new List<Section>();
    }

    internal class Content
    {
        public int PointId;
        public string SubjectName = "";
        public string WebGltfUrl = "";
        public JsonNode U3DJson;
    }

    internal class Coupon
    {
        public int Id;
        public string Name;
        public string CardType;
        public string FaceValue;
        public string UseType;
        public string Content = "";
        public List<int> BookIds = new List<int>();
        public List<string> Platform = new List<string>();
    }

    internal class UserCard
    {
        public int Id;
        public int CouponId;
        public string Status = "3";
        public string EndTime;
    }

    internal class Question
    {
        public int Id;
        public int PointId;
        public string Title;
        public List<string> Options = new List<string>();
        public int Answer;
    }

    internal class ActivationCode
    {
        public string Code;
        public List<int> BookIds = new List<int>();
        public bool Used;
    }

    internal class District
    {
        public string id;
        public string name;
        public string parentId;
    }

    internal class Ad
    {
        public int Id;
        public int Type;
        public string Name;
        public string ImgUrl;
        public string Url = "";
    }

    internal class User
    {
        public int Id;
        public string Phone;
        public string Password = "";
        public string Token;
        public string Client = "";
        public string FullName = "";
        public int UserType;
        public string GradeId = "";
        public string GradeName = "";
        public string Email = "";
        public string Address = "";
        public string Picture = "";
        public string InviteCode = "";
        public float FreeDays;
        public bool IsFree = true;
        public List<int> Owned = new List<int>();
        public List<int> Favorites = new List<int>();
        public List<UserCard> Cards = new List<UserCard>();
        // Run-time state, not in the seed.
        public Dictionary<int, DateTime> Access = new Dictionary<int, DateTime>();
        public List<int> Cart = new List<int>();
        public HashSet<int> Read = new HashSet<int>();
        public HashSet<string> SignDays = new HashSet<string>();
        public Dictionary<string, string> Profile = new Dictionary<string, string>();
        public DateTime? OnlineSince;
        public double OnlineSeconds;
    }

    internal class Order
    {
        public int Id;
        public string OrderNum;
        public int UserId;
        public List<int> BookIds = new List<int>();
        public double TotalPrice;
        public int OrderState;
        public string PayType = "";
        public string CreateTime;
        public string PayTime = "";
        public bool Coins;
    }

    internal class Seed
    {
        public List<Named> Grades = new List<Named>();
        public List<Named> Semesters = new List<Named>();
        public List<Named> Subjects = new List<Named>();
        public List<Book> Books = new List<Book>();
        public List<Content> Contents = new List<Content>();
        public List<Coupon> Coupons = new List<Coupon>();
        public List<User> Users = new List<User>();
        public List<District> Districts = new List<District>();
        public List<Ad> Ads = new List<Ad>();
        public List<Question> Questions = new List<Question>();
        public List<ActivationCode> ActivationCodes = new List<ActivationCode>();
        public JsonNode Version;
        public Dictionary<string, string> Files = new Dictionary<string, string>();
    }

    /// <summary>The server's state: the seed plus whatever the requests have changed.</summary>
    internal class Store
    {
        // Order states: 1 unpaid, 2 paid, 3 cancelled.
        public const int Unpaid = 1, Paid = 2, Cancelled = 3;

        public Seed Data;
        public Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public Dictionary<string, User> RetiredTokens = new Dictionary<string, User>();
        public Dictionary<string, string> SmsCodes = new Dictionary<string, string>();
        public List<Order> Orders = new List<Order>();
        public Dictionary<int, int> PointReaders = new Dictionary<int, int>();
        public Dictionary<int, DateTime> Records = new Dictionary<int, DateTime>();
        public Dictionary<string, Dictionary<int, int>> GameScores = new Dictionary<string, Dictionary<int, int>>();
        public Dictionary<string, MemoryStream> Uploads = new Dictionary<string, MemoryStream>();
        public Dictionary<string, byte[]> UploadedFiles = new Dictionary<string, byte[]>();
        public Random Random = new Random();
        int nextId = 1;

        public static Store Load(string path)
        {
            var options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
            var store = new Store { Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), options) };
            foreach (var user in store.Data.Users)
            {
                foreach (int bookId in user.Owned)
                    user.Access[bookId] = DateTime.MaxValue;
                if (!string.IsNullOrEmpty(user.Token))
                    store.Tokens[user.Token] = user;
            }
            store.nextId = 1 + store.Data.Users.Select(u => u.Id)
                .Concat(store.Data.Users.SelectMany(u => u.Cards).Select(c => c.Id)).DefaultIfEmpty(0).Max();
            return store;
        }

        public int NextId() { return nextId++; }

        public static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        public Book FindBook(int id) { return Data.Books.FirstOrDefault(b => b.Id == id); }

        public string SubjectName(int id) { return Data.Subjects.FirstOrDefault(s => s.Id == id)?.Name ?? ""; }
        public string GradeName(int id) { return Data.Grades.FirstOrDefault(g => g.Id == id)?.Name ?? ""; }
        public string SemesterName(int id) { return Data.Semesters.FirstOrDefault(s => s.Id == id)?.Name ?? ""; }

        public IEnumerable<(Book book, Section section, Lesson lesson, Point point)> AllPoints()
        {
            foreach (var b in Data.Books)
                foreach (var s in b.Sections)
                    foreach (var l in s.Lessons)
                        foreach (var p in l.Points)
                            yield return (b, s, l, p);
        }

        public (Book book, Point point) FindPoint(int id)
        {
            foreach (var e in AllPoints())
                if (e.point.Id == id)
                    return (e.book, e.point);
            return (null, null);
        }

        /// <summary>A book is open to a user when it costs nothing, or the user bought it or holds a running trial of it.</summary>
        public bool HasBook(User user, Book book)
        {
            if (book.Price <= 0)
                return true;
            return user != null && user.Access.TryGetValue(book.Id, out DateTime until) && until > DateTime.Now;
        }

        public bool PointLocked(User user, Book book, Point point) { return !point.Free && !HasBook(user, book); }

        public string NewToken(User user)
        {
            if (!string.IsNullOrEmpty(user.Token))
            {
                Tokens.Remove(user.Token);
                RetiredTokens[user.Token] = user;
            }
            user.Token = Guid.NewGuid().ToString("N");
            Tokens[user.Token] = user;
            return user.Token;
        }

        public string SendSmsCode(string phone)
        {
            string code = Random.Next(100000, 1000000).ToString();
            SmsCodes[phone] = code;
            Console.WriteLine("SMS to " + phone + ": verification code " + code);
            return code;
        }

        /// <summary>True when the code is the one last sent to the phone; a matching code is used up.</summary>
        public bool UseSmsCode(string phone, string code)
        {
            if (string.IsNullOrEmpty(phone) || !SmsCodes.TryGetValue(phone, out string sent) || sent != code)
                return false;
            SmsCodes.Remove(phone);
            return true;
        }

        /// <summary>Marks an order paid and hands its books to the user; only zero-price orders get here (billing never completes).</summary>
        public void Complete(Order order, User user)
        {
            order.OrderState = Paid;
            order.PayTime = Now();
            foreach (int bookId in order.BookIds)
                user.Access[bookId] = DateTime.MaxValue;
        }

        public string CardStatus(UserCard card)
        {
            if (card.Status == "3" && DateTime.TryParse(card.EndTime, out DateTime end) && end < DateTime.Now)
                card.Status = "1";
            return card.Status;
        }

        /// <summary>The served files under /res: the seed's text files, uploaded files and generated hotfix manifests.</summary>
        public byte[] ReadFile(string path, string baseUrl)
        {
            string key = Data.Files.Keys.FirstOrDefault(k => string.Equals(k, path, StringComparison.OrdinalIgnoreCase));
            if (key != null)
                return System.Text.Encoding.UTF8.GetBytes(Data.Files[key].Replace("{base}", baseUrl));
            if (UploadedFiles.TryGetValue(path, out byte[] uploaded))
                return uploaded;
            string[] parts = path.Split('/');
            string name = parts[parts.Length - 1];
            // CKnowledgeABManager asks AssetBundles/<platform>/Hotfix/<bundle path without slashes>.json for a bundle's version.
            if (parts.Length == 4 && parts[0] == "AssetBundles" && parts[2] == "Hotfix" && name.EndsWith(".json"))
            {
                string prefix = "AssetBundles/" + parts[1] + "/";
                string bundle = Data.Files.Keys.FirstOrDefault(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                    && k.Substring(prefix.Length).Replace("/", "").Split('.')[0] == name.Substring(0, name.Length - 5));
                if (bundle != null)
                    return System.Text.Encoding.UTF8.GetBytes("{\"version\":\"" + Md5(Data.Files[bundle]).Substring(0, 8) + "\"}");
            }
            if (parts.Length == 3 && parts[0].Equals("Hotfix", StringComparison.OrdinalIgnoreCase)
                && name.StartsWith("vhotfix_") && name.EndsWith(".json"))
                return System.Text.Encoding.UTF8.GetBytes(HotfixManifest(name.Substring(8, name.Length - 13), parts[1], baseUrl));
            return null;
        }

        static string Md5(string text)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        /// <summary>
        /// A hotfix manifest in the format GenHotfixConf writes: {"kpoint":k, "LuaScripts":{"rel/path":[md5, bytes]},
        /// "AssetBundles":{"k/platform/file":[md5, bytes]}}; "all" lists the Lua scripts only.
        /// </summary>
        string HotfixManifest(string kpoint, string platform, string baseUrl)
        {
            var manifest = new JsonObject { ["kpoint"] = kpoint };
            var lua = new JsonObject();
            var bundles = new JsonObject();
            foreach (var pair in Data.Files)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(pair.Value.Replace("{base}", baseUrl));
                string md5 = Md5(pair.Value.Replace("{base}", baseUrl));
                string bundlePrefix = "AssetBundles/" + kpoint + "/" + platform + "/";
                if (pair.Key.StartsWith("LuaScripts/"))
                    lua[pair.Key.Substring("LuaScripts/".Length)] = new JsonArray(md5, bytes.Length);
                else if (kpoint != "all" && pair.Key.StartsWith(bundlePrefix, StringComparison.OrdinalIgnoreCase))
                    bundles[kpoint + "/" + platform + "/" + pair.Key.Substring(bundlePrefix.Length)] = new JsonArray(md5, bytes.Length);
            }
            manifest["LuaScripts"] = lua;
            if (kpoint != "all")
                manifest["AssetBundles"] = bundles;
            return manifest.ToJsonString();
        }
    }
}
