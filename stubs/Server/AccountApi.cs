// Stand-in for the backend's account endpoints of the older screens (registration with a profile, phone and name checks,
// verification codes, profile saving, schools and jobs, card photo upload); it also answers the shared User/Register,
// User/Login, User/GetUserInfo, Common/MobileCode and Common/GetDistrict with the fields those screens read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace ReaderServer
{
    internal static class AccountApi
    {
        /// <summary>The profile fields that registration and UpdateUserInfo keep, as the screens name them.</summary>
        static readonly string[] ProfileKeys =
        {
            "UserName", "Name", "NickName", "Email", "Country", "PCode", "CityCode", "DistrictCode", "DepartmentId", "SchoolName",
            "ClassName", "RoleId", "TeacherInviteCode", "CardImgUrl", "VipCode", "Grade", "FocusCateId", "UserAccount",
        };

        class School { public string Id, Name, FirstChar, CityCode; }
        class Job { public string Id, SystemName; public bool IsTeacher; }

        static List<School> schools = new List<School>();
        static List<Job> jobs = new List<Job>();
        static List<string> teacherInviteCodes = new List<string>();

        static string P(User u, string key)
        {
            return u.Profile.TryGetValue(key, out string v) ? v : "";
        }

        static string DistrictName(Store s, string id)
        {
            return s.Data.Districts.FirstOrDefault(d => d.id == id)?.name ?? "";
        }

        /// <summary>The user record with the profile fields the older screens parse (every key present).</summary>
        public static object AccountJson(Store s, User u)
        {
            var json = (Dictionary<string, object>)UserApi.UserJson(u);
            var job = jobs.FirstOrDefault(j => j.Id == P(u, "RoleId"));
            json["UserName"] = P(u, "UserName").Length > 0 ? P(u, "UserName") : u.Phone;
            json["UserAccount"] = P(u, "UserAccount");
            json["Name"] = u.FullName;
            json["Role"] = job?.SystemName ?? "";
            json["Occupation"] = job?.SystemName ?? "";
            json["RoleId"] = P(u, "RoleId");
            json["IsTeacher"] = job != null ? job.IsTeacher : u.UserType == 1;
            // The screens send the school's id in either field; the name is the school's when the id names one.
            json["SchoolName"] = schools.FirstOrDefault(x => x.Id == P(u, "DepartmentId"))?.Name ?? P(u, "SchoolName");
            json["DepartmentId"] = P(u, "DepartmentId");
            json["DepId"] = P(u, "DepartmentId");
            json["VipCode"] = P(u, "VipCode");
            json["CardImgUrl"] = P(u, "CardImgUrl");
            json["TeacherInviteCode"] = P(u, "TeacherInviteCode");
            json["ClassName"] = P(u, "ClassName");
            json["Grade"] = P(u, "Grade");
            json["FocusCateId"] = P(u, "FocusCateId");
            json["PCode"] = P(u, "PCode");
            json["PName"] = DistrictName(s, P(u, "PCode"));
            json["CityCode"] = P(u, "CityCode");
            json["CCode"] = P(u, "CityCode");
            json["CityName"] = DistrictName(s, P(u, "CityCode"));
            json["DistrictCode"] = P(u, "DistrictCode");
            json["DistrictName"] = DistrictName(s, P(u, "DistrictCode"));
            return json;
        }

        static bool NameTaken(Store s, string name, User self)
        {
            return name.Length > 0 && s.Data.Users.Any(u => u != self
                && (string.Equals(P(u, "UserName"), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(P(u, "UserAccount"), name, StringComparison.OrdinalIgnoreCase) || u.Phone == name));
        }

        static bool InviteCodeValid(Store s, string code, User self)
        {
            return teacherInviteCodes.Contains(code) || s.Data.Users.Any(u => u != self && u.InviteCode.Length > 0 && u.InviteCode == code);
        }

        static void LoadLists()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "data.json");
            JsonNode root = JsonNode.Parse(File.ReadAllText(path));
            schools = (root["Schools"] as JsonArray ?? new JsonArray()).Select(n => new School
            {
                Id = n["Id"]?.ToString() ?? "", Name = n["Name"]?.ToString() ?? "",
                FirstChar = n["FirstChar"]?.ToString() ?? "", CityCode = n["CityCode"]?.ToString() ?? "",
            }).ToList();
            jobs = (root["Jobs"] as JsonArray ?? new JsonArray()).Select(n => new Job
            {
                Id = n["Id"]?.ToString() ?? "", SystemName = n["SystemName"]?.ToString() ?? "",
                IsTeacher = n["IsTeacher"]?.GetValue<bool>() ?? false,
            }).ToList();
            teacherInviteCodes = (root["TeacherInviteCodes"] as JsonArray ?? new JsonArray()).Select(n => n.ToString()).ToList();
        }

        /// <summary>Registers after UserApi: the shared endpoints it wraps are already in the map.</summary>
        public static void Register(Dictionary<string, Func<Req, Reply>> map, Store s)
        {
            LoadLists();

            // The older screens read the code they compare against from the reply; it is also printed (the SMS stand-in).
            var mobileCode = map["Common/MobileCode"];
            map["Common/MobileCode"] = r =>
            {
                Reply reply = mobileCode(r);
                if (reply.Code == 0)
                    reply.Data = s.SmsCodes[r.F("phone")];
                return reply;
            };

            map["Common/CheckSmsCode"] = r =>
            {
                if (!s.SmsCodes.TryGetValue(r.F("phone"), out string sent) || sent != r.F("code"))
                    return Reply.Fail(1, "验证码错误");
                return Reply.Ok(true);
            };

            map["User/CheckPhone"] = r =>
            {
                if (r.F("phone").Length != 11)
                    return Reply.Fail(1, "手机号格式不正确");
                if (s.Data.Users.Any(u => u.Phone == r.F("phone")))
                    return Reply.Fail(1, "该手机号已注册");
                return Reply.Ok(true);
            };

            map["User/CheckUserName"] = r =>
            {
                if (r.F("UserName").Length == 0)
                    return Reply.Fail(1, "用户名不能为空");
                if (NameTaken(s, r.F("UserName"), r.User))
                    return Reply.Fail(1, "该用户名已被使用");
                return Reply.Ok(true);
            };

            var register = map["User/Register"];
            map["User/Register"] = r =>
            {
                if (NameTaken(s, r.F("UserName"), null))
                    return Reply.Fail(1, "该用户名已被使用");
                if (r.Form.ContainsKey("confirmPassword") && r.F("confirmPassword") != r.F("password "))
                    return Reply.Fail(1, "两次输入的密码不一致");
                Reply reply = register(r);
                if (reply.Code != 0)
                    return reply;
                User user = s.Data.Users.First(u => u.Phone == r.F("phone"));
                foreach (string key in ProfileKeys)
                    if (r.F(key).Length > 0)
                        user.Profile[key] = r.F(key);
                if (r.F("Name").Length > 0 && r.F("Name") != r.F("phone"))
                    user.FullName = r.F("Name");
                return Reply.Ok(AccountJson(s, user), reply.Message);
            };

            var login = map["User/Login"];
            map["User/Login"] = r =>
            {
                Reply reply = login(r);
                if (reply.Code == 0)
                    reply.Data = AccountJson(s, s.Data.Users.First(u => u.Phone == r.F("phone")));
                return reply;
            };

            // The older screens read data as the result flag (true: the password was changed).
            foreach (string path in new[] { "User/GetPassword", "User/ChangePassword" })
            {
                var handler = map[path];
                map[path] = r =>
                {
                    Reply reply = handler(r);
                    reply.Data ??= reply.Code == 0;
                    return reply;
                };
            }

            map["User/GetUserInfo"] = r => r.User == null ? Reply.NotSignedIn() : Reply.Ok(AccountJson(s, r.User));

            map["User/CheckOldPassword"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                if (r.User.Password != r.F("oldPassword"))
                    return Reply.Fail(1, "原密码错误");
                return Reply.Ok(true);
            };

            // A changed phone needs the code sent to the new phone; a changed user name must be free.
            map["User/UpdateUserInfo"] = r =>
            {
                if (r.User == null)
                    return Reply.NotSignedIn();
                string phone = r.F("Phone");
                if (phone.Length > 0 && phone != r.User.Phone)
                {
                    if (s.Data.Users.Any(u => u.Phone == phone))
                        return Reply.Fail(1, "该手机号已注册");
                    if (!s.UseSmsCode(phone, r.F("code")))
                        return Reply.Fail(1, "验证码错误");
                    r.User.Phone = phone;
                }
                if (NameTaken(s, r.F("UserName"), r.User) || NameTaken(s, r.F("UserAccount"), r.User))
                    return Reply.Fail(1, "该用户名已被使用");
                string invite = r.F("TeacherInviteCode");
                // The screens send back the code the user already holds with every save.
                if (invite.Length > 0 && invite != P(r.User, "TeacherInviteCode") && invite != r.User.InviteCode && !InviteCodeValid(s, invite, r.User))
                    return Reply.Fail(1, "邀请码无效");
                foreach (string key in ProfileKeys)
                    if (r.Form.ContainsKey(key))
                        r.User.Profile[key] = r.F(key);
                if (r.F("Name").Length > 0)
                    r.User.FullName = r.F("Name");
                return Reply.Ok(AccountJson(s, r.User), "保存成功");
            };

            map["User/ValidInviteCode"] = r =>
                InviteCodeValid(s, r.F("InviteCode"), r.User) ? Reply.Ok(r.F("InviteCode")) : Reply.Fail(1, "邀请码无效");

            map["User/ValidTeacherInviteCode"] = r =>
                teacherInviteCodes.Contains(r.F("InviteCode")) ? Reply.Ok(r.F("InviteCode")) : Reply.Fail(1, "教师邀请码无效");

            map["Common/UpLoadingCard"] = r =>
            {
                byte[] image;
                try { image = Convert.FromBase64String(r.F("image")); }
                catch (FormatException) { return Reply.Fail(1, "图片无效"); }
                if (image.Length == 0)
                    return Reply.Fail(1, "图片无效");
                string path = "upload/card/" + Guid.NewGuid().ToString("N") + ".png";
                s.UploadedFiles[path] = image;
                return Reply.Ok(new { imageUrl = r.Base + "res/" + path });
            };

            // The older pickers read Code and Name; the district wheels read id and name.
            map["Common/GetDistrict"] = r =>
            {
                string parent = r.F("parentId").Length == 0 ? "0" : r.F("parentId");
                return Reply.Ok(s.Data.Districts.Where(d => d.parentId == parent)
                    .Select(d => new Dictionary<string, string> { ["id"] = d.id, ["name"] = d.name, ["Code"] = d.id, ["Name"] = d.name }).ToList());
            };

            // The code is a city's, or a province's (then its cities' schools).
            map["Common/GetSchoolList"] = r =>
                Reply.Ok(schools.Where(x => r.F("CityCode").Length == 0 || x.CityCode == r.F("CityCode")
                        || s.Data.Districts.Any(d => d.id == x.CityCode && d.parentId == r.F("CityCode")))
                    .Select(x => new { x.Id, x.Name, x.FirstChar }).ToList());

            map["Common/GetJobList"] = r => Reply.Ok(jobs.Select(j => new { j.Id, j.SystemName, j.IsTeacher }).ToList());
        }
    }
}
