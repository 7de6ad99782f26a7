// Stand-in for the app's backend as the settings, help and feedback screens call it: keeps the feedback
// that Feedback/NewsComment and Feedback/SubmitComment send (an empty text is refused) and the UI style
// that User/SetStyle sets. The version notes come from Version/GetVersion (UserApi).
using System;
using System.Collections.Generic;

namespace ReaderServer
{
    internal static class SettingsApi
    {
        internal class Feedback
        {
            public int UserId;
            public string Type = "";
            public string Content = "";
            public string Contact = "";
            public DateTime Time;
        }

        /// <summary>The feedback received since the server started.</summary>
        internal static readonly List<Feedback> Feedbacks = new List<Feedback>();

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            Feedbacks.Clear();

            map["Feedback/NewsComment"] = r => Keep(r, r.User == null ? 0 : r.User.Id, r.F("Type"), r.F("Contact"));

            map["Feedback/SubmitComment"] = r => Keep(r, int.TryParse(r.F("UserId"), out int id) ? id : 0, "trial", "");

            map["User/SetStyle"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.F("Style").Trim().Length == 0)
                    return Reply.Fail(1, "风格不能为空");
                r.User.Profile["Style"] = r.F("Style");
                return Reply.Ok(true, "修改成功");
            };
        }

        static Reply Keep(Req r, int userId, string type, string contact)
        {
            string content = r.F("Content");
            if (content.Trim().Length == 0)
                return Reply.Fail(1, "反馈内容不能为空");
            Feedbacks.Add(new Feedback { UserId = userId, Type = type, Content = content, Contact = contact, Time = DateTime.Now });
            Console.WriteLine("[feedback] user " + userId + " (" + type + "): " + content + (contact.Length > 0 ? ", contact " + contact : ""));
            return Reply.Ok(true, "提交成功");
        }
    }
}
