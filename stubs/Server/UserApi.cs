// Stand-in for the app's backend accounts: User/, Account/, Common/, Initialize/ and Version/ endpoints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderServer
{
    internal static class UserApi
    {
        /// <summary>Endpoints that still answer for a token that another sign-in has replaced.</summary>
        public static readonly HashSet<string> SignInPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "User/Register", "User/Login", "Account/CodeLogin", "Account/ActivateLogin", "Common/MobileCode", "User/GetPassword"
        };

        /// <summary>The user record both screen families read (CStringExt.GetUserInfo and the older account screens).</summary>
        public static object UserJson(User u)
        {
            return new Dictionary<string, object>
            {
                ["Id"] = u.Id,
                ["FullName"] = u.FullName,
                ["UserName"] = u.FullName,
                ["Phone"] = u.Phone,
                ["Address"] = u.Address,
                ["Email"] = u.Email,
                ["Picture"] = u.Picture,
                ["IsValidatePhone"] = true,
                ["InviteCode"] = u.InviteCode,
                ["FreeDays"] = u.FreeDays,
                ["LeftDays"] = u.FreeDays,
                ["IsFree"] = u.IsFree,
                ["UserType"] = u.UserType,
                ["IsTeacher"] = u.UserType == 1,
                ["GradeId"] = u.GradeId,
                ["GradeName"] = u.GradeName,
                ["Token"] = u.Token,
                ["UsersImages"] = new List<object>(),
            };
        }

        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            map["Common/MobileCode"] = r =>
            {
                if (r.F("phone").Length != 11)
                    return Reply.Fail(1, "手机号格式不正确");
                s.SendSmsCode(r.F("phone"));
                return Reply.Ok(null, "验证码已发送");
            };

            // PostMgr.GetRegisterRequest sends the keys "password " and "type " with a trailing space.
            map["User/Register"] = r =>
            {
                string phone = r.F("phone");
                string password = r.F("password ");
                if (s.Data.Users.Any(u => u.Phone == phone))
                    return Reply.Fail(1, "该手机号已注册");
                if (password.Length < 6)
                    return Reply.Fail(1, "密码至少6位");
                if (!s.UseSmsCode(phone, r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                var user = new User { Id = s.NextId(), Phone = phone, Password = password, FullName = "用户" + phone.Substring(7), Client = r.Client };
                int.TryParse(r.F("type "), out user.UserType);
                s.Data.Users.Add(user);
                s.NewToken(user);
                return Reply.Ok(UserJson(user), "注册成功");
            };

            map["User/Login"] = r =>
            {
                var user = s.Data.Users.FirstOrDefault(u => u.Phone == r.F("phone"));
                if (user == null || user.Password.Length == 0 || user.Password != r.F("password"))
                    return Reply.Fail(1, "手机号或密码错误");
                return SignIn(s, user, r);
            };

            map["Account/CodeLogin"] = r =>
            {
                var user = s.Data.Users.FirstOrDefault(u => u.Phone == r.F("phone"));
                if (user == null)
                    return Reply.Fail(1, "该手机号未注册");
                if (!s.UseSmsCode(r.F("phone"), r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                return SignIn(s, user, r);
            };

            map["Account/ActivateLogin"] = r =>
            {
                var user = s.Data.Users.FirstOrDefault(u => u.Phone == r.F("phone"));
                var code = s.Data.ActivationCodes.FirstOrDefault(c => c.Code == r.F("activateCode"));
                if (user == null)
                    return Reply.Fail(1, "该手机号未注册");
                if (code == null || code.Used)
                    return Reply.Fail(1, "激活码无效");
                if (!s.UseSmsCode(r.F("phone"), r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                code.Used = true;
                foreach (int bookId in code.BookIds)
                    user.Access[bookId] = DateTime.MaxValue;
                return SignIn(s, user, r);
            };

            map["Account/GetActivateCode"] = r =>
            {
                var code = s.Data.ActivationCodes.FirstOrDefault(c => c.Code == r.F("Id"));
                if (code == null)
                    return Reply.Fail(1, "激活码无效");
                var books = code.BookIds.Select(id => s.FindBook(id)).Where(b => b != null)
                    .Select(b => new { b.Id, b.Name }).ToList();
                return Reply.Ok(new { code.Code, code.Used, Books = books });
            };

            map["User/GetUserInfo"] = r => r.User == null ? Reply.NotSignedIn() : Reply.Ok(UserJson(r.User));

            map["User/StartOnline"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                r.User.OnlineSince = DateTime.Now;
                return Reply.Ok(new { r.User.OnlineSeconds });
            };

            map["User/EndOnline"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.User.OnlineSince.HasValue)
                    r.User.OnlineSeconds += (DateTime.Now - r.User.OnlineSince.Value).TotalSeconds;
                r.User.OnlineSince = null;
                return Reply.Ok(new { r.User.OnlineSeconds });
            };

            map["User/ChangePassword"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.User.Password != r.F("oldPassword"))
                    return Reply.Fail(1, "原密码错误");
                if (r.F("newPassword").Length < 6)
                    return Reply.Fail(1, "密码至少6位");
                r.User.Password = r.F("newPassword");
                return Reply.Ok(null, "修改成功");
            };

            map["User/GetPassword"] = r =>
            {
                var user = s.Data.Users.FirstOrDefault(u => u.Phone == r.F("phone"));
                if (user == null)
                    return Reply.Fail(1, "该手机号未注册");
                if (r.F("newPassword").Length < 6)
                    return Reply.Fail(1, "密码至少6位");
                if (!s.UseSmsCode(r.F("phone"), r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                user.Password = r.F("newPassword");
                return Reply.Ok(null, "密码已重置");
            };

            map["User/BindingPhone"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (s.Data.Users.Any(u => u.Phone == r.F("phone") && u != r.User))
                    return Reply.Fail(1, "该手机号已被使用");
                if (!s.UseSmsCode(r.F("phone"), r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                r.User.Phone = r.F("phone");
                return Reply.Ok(UserJson(r.User), "绑定成功");
            };

            map["User/DeleteUser"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.User.Phone != r.F("phone") || !s.UseSmsCode(r.F("phone"), r.F("code")))
                    return Reply.Fail(1, "验证码错误");
                s.Data.Users.Remove(r.User);
                s.Tokens.Remove(r.User.Token);
                return Reply.Ok(null, "账号已注销");
            };

            map["User/AuthenticationUser"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                r.User.Profile["IDNumber"] = r.F("IDNumber");
                r.User.Profile["IDType"] = r.F("IDType");
                return Reply.Ok(UserJson(r.User), "认证信息已提交");
            };

            // PostMgr.FixUserAuthenticationUser posts the whole form as a JSON body; every field is kept.
            map["User/Authentication"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.Json is System.Text.Json.Nodes.JsonObject obj)
                    foreach (var pair in obj)
                        r.User.Profile[pair.Key] = pair.Value == null ? "" : pair.Value.ToString();
                string name = r.J("FullName");
                if (name.Length > 0)
                    r.User.FullName = name;
                return Reply.Ok(UserJson(r.User), "认证信息已提交");
            };

            map["User/UpdateUserType"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                r.User.UserType = r.Int("id");
                return Reply.Ok(UserJson(r.User), "修改成功");
            };

            map["User/SetUserFreeOut"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                r.User.IsFree = false;
                return Reply.Ok(UserJson(r.User));
            };

            map["User/SignIn"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (!r.User.SignDays.Add(DateTime.Now.ToString("yyyy-MM-dd")))
                    return Reply.Fail(1, "今日已签到");
                return Reply.Ok(new { Days = r.User.SignDays.Count, IsSign = true }, "签到成功");
            };

            map["User/GetSignDay"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                return Reply.Ok(new { Days = r.User.SignDays.Count, IsSign = r.User.SignDays.Contains(DateTime.Now.ToString("yyyy-MM-dd")) });
            };

            map["Initialize/GetInitialize"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                return Reply.Ok(new { r.User.GradeId, r.User.GradeName });
            };

            map["Initialize/InsertInitialize"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (!s.Data.Grades.Any(g => g.Id.ToString() == r.F("GradeId")))
                    return Reply.Fail(1, "年级不存在");
                r.User.GradeId = r.F("GradeId");
                r.User.GradeName = r.F("GradeName");
                return Reply.Ok(new { r.User.GradeId, r.User.GradeName });
            };

            map["Version/GetVersion"] = r => Reply.Ok(s.Data.Version);

            map["Common/GetGradeAll"] = r => Reply.Ok(s.Data.Grades);
            map["Common/GetBookSemester"] = r => Reply.Ok(s.Data.Semesters);
            map["Common/GetDistrict"] = r =>
            {
                string parent = r.F("parentId").Length == 0 ? "0" : r.F("parentId");
                return Reply.Ok(s.Data.Districts.Where(d => d.parentId == parent).Select(d => new { d.id, d.name }).ToList());
            };

            // PostMgr.UploadDatas sends slices to MaxUpload, then the last form again to Merge.
            map["Common/MaxUpload"] = r =>
            {
                if (!r.Files.TryGetValue("file", out byte[] slice))
                    return Reply.Fail(1, "没有文件");
                string key = r.F("guid") + "/" + r.F("folder") + "/" + r.F("fileName");
                if (!s.Uploads.TryGetValue(key, out MemoryStream ms))
                    s.Uploads[key] = ms = new MemoryStream();
                ms.Write(slice, 0, slice.Length);
                return Reply.Ok(new { Size = ms.Length });
            };

            map["Common/Merge"] = r =>
            {
                string key = r.F("guid") + "/" + r.F("folder") + "/" + r.F("fileName");
                if (!s.Uploads.Remove(key, out MemoryStream ms))
                    return Reply.Fail(1, "没有上传的分块");
                string path = "upload/" + r.F("folder") + "/" + r.F("fileName");
                s.UploadedFiles[path] = ms.ToArray();
                return Reply.Ok(new { Url = r.Base + "res/" + path });
            };
        }

        static Reply SignIn(Store s, User user, Req r)
        {
            s.NewToken(user);
            user.Client = r.F("client").Length > 0 ? r.F("client") : r.Client;
            return Reply.Ok(UserJson(user), "登录成功");
        }
    }
}
