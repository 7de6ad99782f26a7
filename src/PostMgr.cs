/*
 * Wraps the app's HTTP API in one singleton. Each request method clears the shared keyfroms
 * dictionary, fills it with form fields or builds a JSON string, and hands it to Post or PostJson.
 * Those two check reachability, await the matching GetData overload and give the caller's callback
 * the parsed JsonData, or null if anything fails. GetData rewrites the URL through GetPostUrl,
 * adds Token, Client and Platform headers, and polls the UnityWebRequest until it is done. A reply
 * whose code is -1 and whose data is "illegal" runs LoginDeviceChanges before the callback;
 * chunked file upload runs apart as a coroutine built on FileSlice and a final merge request.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Text.RegularExpressions;

/// <summary>
/// Request methods share one keyfroms dictionary, so they must be called from a single thread. Each
/// call finishes reading the dictionary before it returns, so back-to-back calls do not disturb
/// each other's fields.
/// </summary>
public class PostMgr : Singleton<PostMgr>
{
    /// <summary>
    /// Scratch map of form fields reused by every form request. Reuse works because Post runs
    /// synchronously into GetData, which copies every pair into a WWWForm before its first await.
    /// By the time the caller regains control, the dictionary is free for the next request to clear
    /// and refill.
    /// </summary>
    Dictionary<string, string> keyfroms = new Dictionary<string, string>();
    /// <summary>
    /// Backing field for the device id; on non-H5 builds the getter overwrites it on every read, so
    /// a value set from outside survives only on H5 builds.
    /// </summary>
    string m_DeviceUniqueIdentifier = string.Empty;
    public string DeviceUniqueIdentifier
    {
        get
        {
            // Outside H5 the id is re-read from SystemInfo on each access; on H5 the getter
            // returns whatever the setter stored, which starts as an empty string.
            if (!CGameManager.instance.isH5)
                m_DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

            return m_DeviceUniqueIdentifier;
        }
        set { m_DeviceUniqueIdentifier = value; }
    }
    /// <summary>
    /// Sent as the Platform header on every GetData call and as the PlatformType field by
    /// GetKnowledgeData; it stays empty until something assigns it.
    /// </summary>
    string m_PlatformType = string.Empty;
    public string GetPlatformType
    {
        get { return m_PlatformType; }
        set { m_PlatformType = value; }
    }
    /// <summary>
    /// Reads a URL from model metadata by prefixing the key with "android_", whatever platform is
    /// running: the default "url" reads modelInfo["android_url"], and a keyName of "thumb" would
    /// read "android_thumb".
    /// </summary>
    public string GetPlatformModelUrl(JsonData modelInfo,string keyName="url")
    {
        keyName = "android_" + keyName;
        return modelInfo[keyName].ToString();
    }
    /// <summary>
    /// Points the two hard-coded host prefixes at HttpCode.HttpBaseUrl when that base is set;
    /// otherwise the URL comes back unchanged. With base B, the first prefix plus "User/Login"
    /// becomes B plus "User/Login", so B should end with a slash, since the replaced prefix carried
    /// one. Only a prefix at index 0 qualifies, but Replace then swaps every occurrence in the
    /// string. Every request path, including UploadDatas, goes through here, so a new HttpBaseUrl
    /// takes effect on the next request.
    /// </summary>
    public static string GetPostUrl(string url)
    {
        if (!string.IsNullOrEmpty(HttpCode.HttpBaseUrl)
        && url.IndexOf("http://openapi.readerapp.example/") == 0
        )
        {
            url = url.Replace("http://openapi.readerapp.example/", HttpCode.HttpBaseUrl);
        }
        else if (!string.IsNullOrEmpty(HttpCode.HttpBaseUrl) && url.IndexOf("http://api.readerapp.example/") == 0)
            url = url.Replace("http://api.readerapp.example/", HttpCode.HttpBaseUrl);
        return url;
    }
    // 版本更新
    public void GetVersionInfo(Action<JsonData> callback)
    {
        // Clearing is needed even when no fields follow; otherwise the previous request's fields
        // would be posted again with this one.
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Version/GetVersion", keyfroms, callback);
    }
    //版本说明(title、content);与GetVersionInfo同一接口
    public void GetVersionDec(Action<JsonData> callback)
    {
        // Sends exactly the same request as GetVersionInfo, so both callbacks receive the same
        // kind of reply.
        GetVersionInfo(callback);
    }
    //意见反馈(data为是否提交成功)
    public void GetNewsComment(string type, string content, string contact, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The three fields go out as separate form entries in the order added.
        keyfroms.Add("Type", type);
        keyfroms.Add("Content", content);
        keyfroms.Add("Contact", contact);
        Post("http://openapi.readerapp.example/Feedback/NewsComment", keyfroms, callback);
    }
    //试用期反馈
    public void GetSubmitComment(string userId, string content, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The user id travels as a form field here, not only in the Token header GetData adds.
        keyfroms.Add("UserId", userId);
        keyfroms.Add("Content", content);
        Post("http://openapi.readerapp.example/Feedback/SubmitComment", keyfroms, callback);
    }
    //设置界面风格
    public void SetStyle(string style, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("Style", style);
        Post("http://openapi.readerapp.example/User/SetStyle", keyfroms, callback);
    }
    //获取订单详情+
    internal void GetOrderDetail(string m_OrderID, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The order id is posted under the key "Id", as in the other order lookups.
        keyfroms.Add("Id", m_OrderID);
        Post("http://openapi.readerapp.example/Order/GetOrderDetail", keyfroms, callback);
    }
    // 获取年级年级初始化
    public void GetInitialize(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Initialize/GetInitialize", keyfroms, callback);
    }
    // 修改年级年级初始化
    public void UpdateInitialize(string GradeId, string GradeName, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // ToString on a string returns the same value, and a null GradeId throws a
        // NullReferenceException here before any request is made.
        keyfroms.Add("GradeId", GradeId.ToString());
        keyfroms.Add("GradeName", GradeName);
        Post("http://openapi.readerapp.example/Initialize/InsertInitialize", keyfroms, callback);
    }
    // 用户注册
    public void GetRegisterRequest(string code, string password, string phone, string agree, string type, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The field names are passed to the form exactly as written, including any spaces inside
        // the quotes.
        keyfroms.Add("code", code);
        keyfroms.Add("password ", password);
        keyfroms.Add("phone", phone);
        keyfroms.Add("agree", agree);
        keyfroms.Add("type ", type);
        Post("http://openapi.readerapp.example/User/Register", keyfroms, callback);
    }
    // 用户登录
    public void GetUserLogin(string phone, string password, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        keyfroms.Add("password", password);
        // The device id goes both into this "client" field and, through GetData, into the Client
        // header of the same request.
        keyfroms.Add("client", DeviceUniqueIdentifier);
        Post("http://openapi.readerapp.example/User/Login", keyfroms, callback);
    }
    //用户验证码登录
    public void UserCodeLogin(string phone, string code, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        keyfroms.Add("code", code);
        // Same "client" field as the password login, so both login paths report the device the
        // same way.
        keyfroms.Add("client", DeviceUniqueIdentifier);
        Post("http://openapi.readerapp.example/Account/CodeLogin", keyfroms, callback);
    }
    //登录界面修改密码
    public void UserChangePassword(string oldPassword, string newPassword, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("oldPassword", oldPassword);
        keyfroms.Add("newPassword", newPassword);
        Post("http://openapi.readerapp.example/User/ChangePassword", keyfroms, callback);
    }
    /// <summary>
    /// The parameter order (newPassword, code, phone) differs from the order the fields are added;
    /// GetResetPassword reorders its arguments to match.
    /// </summary>
    public void UserGetPassword(string newPassword, string code, string phone, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        keyfroms.Add("code", code);
        keyfroms.Add("newPassword", newPassword);
        Post("http://openapi.readerapp.example/User/GetPassword", keyfroms, callback);
    }
    public void UserAuthenticationUser(string IDNumber, int IDType, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("IDNumber", IDNumber);
        // The int type is sent as its decimal string, for example 1 becomes "1".
        keyfroms.Add("IDType", IDType.ToString());
        Post("http://openapi.readerapp.example/User/AuthenticationUser", keyfroms, callback);
    }
    public void BindingPhone(string Phone, string Code, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", Phone);
        keyfroms.Add("code", Code);
        Post("http://openapi.readerapp.example/User/BindingPhone", keyfroms, callback);
    }
    public void DeleteUser(string phone, string VerificationCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        // The verification code is posted under the key "code", the same key MobileCode-based
        // flows use.
        keyfroms.Add("code", VerificationCode);
        Post("http://openapi.readerapp.example/User/DeleteUser", keyfroms, callback);
    }
    //get验证码
    public void MobileCode(string phone, string type, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        // The type string is passed through unchanged, so its meaning is decided by the server.
        keyfroms.Add("type", type);
        Post("http://openapi.readerapp.example/Common/MobileCode", keyfroms, callback);
    }
    public void GetJsonData(int id, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("id", id.ToString());
        // The id is logged before the request goes out.
        Debug.Log(id);
        Post("http://openapi.readerapp.example/Book/GetBookKnowledge", keyfroms, callback);
    }
    //添加购物车
    public void AddCart(int Id, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The int book id is sent as a decimal string under "Id".
        keyfroms.Add("Id", Id.ToString());
        Post("http://openapi.readerapp.example/Shopping/AddCart", keyfroms, callback);
    }
    //获取购物车列表
    public void GetCartList(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Shopping/CartList", keyfroms, callback);
    }
    //从购物车删除
    public void DeleteCart(List<int> idlist, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Builds {"list":[...]}. Add(i) appends a placeholder, which turns the node into an array,
        // and index i is then overwritten with the real id. For idlist [7, 9]: Add(0), list[0]=7,
        // Add(1), list[1]=9, giving {"list":[7,9]}. With an empty list the loop never runs and
        // "list" is never turned into an array.
        JsonData jd = new JsonData();
        jd["list"] = new JsonData();
        for (int i = 0; i < idlist.Count; i++)
        {
            jd["list"].Add(i);
            jd["list"][i] = idlist[i];
        }
        // The body goes through PostJson, so it is sent raw as application/json rather than as
        // form fields.
        PostJson("http://openapi.readerapp.example/Shopping/DeleteCart", jd.ToJson(), callback);
    }
    //提交订单
    public void SubmitOrder(int[] idlist, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Same placeholder-then-overwrite array build as DeleteCart, but over an int array.
        JsonData jd = new JsonData();
        jd["list"] = new JsonData();
        for (int i = 0; i < idlist.Length; i++)
        {
            jd["list"].Add(i);
            jd["list"][i] = idlist[i];
        }
        string json = jd.ToJson();
        PostJson("http://openapi.readerapp.example/Shopping/SubmitOrder", json, callback);
    }
    //清空订单记录
    public void DeleteOrder(string orderId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("Id", orderId);
        Post("http://openapi.readerapp.example/Order/DeleteOrders", keyfroms, callback);
    }
    //获取第三方支付
    public void GetPayment(string orderId, string paytype, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Both payment calls send the same two fields; only the endpoint differs.
        keyfroms.Add("orderId", orderId);
        keyfroms.Add("payType", paytype);
        Post("http://openapi.readerapp.example/Shopping/Payment", keyfroms, callback);
    }
    //获取第三方支付结果
    public void GetPaymentResult(string orderId, string paytype, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("orderId", orderId);
        keyfroms.Add("payType", paytype);
        Post("http://openapi.readerapp.example/Shopping/PaymentResult", keyfroms, callback);
    }
    public void GetPaymentOrderDetail(string orderId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("Id", orderId);
        Post("http://openapi.readerapp.example//Order/GetOrderById", keyfroms, callback);
    }
    public void ShopBuyBooK(int id, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The single book id is sent as a decimal string under "Id".
        keyfroms.Add("Id", id.ToString());
        Post("http://openapi.readerapp.example/Shopping/BuyBook", keyfroms, callback);
    }
    //获取用户信息
    public void GetUserInfo(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/GetUserInfo", keyfroms, callback);
    }
    //更新学科导读状态
    public void UpdateFreeState(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/SetUserFreeOut", keyfroms, callback);
    }
    //新版查询条件接口
    public void GetQueryBook(PostSizerBookData data, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The filter object is serialized whole by LitJson's JsonMapper and posted as a JSON body.
        string json = JsonMapper.ToJson(data);
        PostJson("http://openapi.readerapp.example/Book/GetBookList", json, callback);
    }
    public void UserSignIn(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/SignIn", keyfroms, callback);
    }
    public void GetSignDay(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/GetSignDay", keyfroms, callback);
    }
    public void GetGrade(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Common/GetGradeAll", keyfroms, callback);
    }
    public void GetCategoryList(string GradeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The grade id is passed through as a string, unlike the parameterless overload, which
        // fixes it at "0".
        keyfroms.Add("GradeId", GradeId);
        Post("http://openapi.readerapp.example/Book/GetCategoryList", keyfroms, callback);
    }
    public void GetHomeBookList(string GradeId, int CategoryId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("GradeId", GradeId);
        keyfroms.Add("CategoryId", CategoryId.ToString());
        // Count is fixed at "100" whatever the caller wants.
        keyfroms.Add("Count", "100");
        Post("http://openapi.readerapp.example/Book/GetHomeBookList", keyfroms, callback);
    }
    public void GetHotBookNode(int count, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The count from the caller is sent as a decimal string.
        keyfroms.Add("count", count.ToString());
        Post("http://openapi.readerapp.example/Book/HotBookNode", keyfroms, callback);
    }
    public void GetAdGroup(int Type, int pageSize, int pageIndex, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // All paging values go out as strings; order and sort are always sent as empty strings.
        keyfroms.Add("Type", Type.ToString());
        keyfroms.Add("pageSize", pageSize.ToString());
        keyfroms.Add("pageIndex", pageIndex.ToString());
        keyfroms.Add("order", "");
        keyfroms.Add("sort", "");
        Post("http://openapi.readerapp.example/Ad/GetAdPic", keyfroms, callback);
    }
    public void GetSearchList(string keyword, int pageSize, int pageIndex, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Paging works as in GetAdGroup; the keyword is passed through as given.
        keyfroms.Add("keyword", keyword);
        keyfroms.Add("pageSize", pageSize.ToString());
        keyfroms.Add("pageIndex", pageIndex.ToString());
        keyfroms.Add("order", "");
        keyfroms.Add("sort", "");
        Post("http://openapi.readerapp.example/Book/SearchBookNode", keyfroms, callback);
    }
    public void GetBookInfo(int id, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("Id", id.ToString());
        Post("http://openapi.readerapp.example/Book/GetBookDetail", keyfroms, callback);
    }
    public void GetCategoryList(Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Same endpoint as the string overload, with GradeId fixed at "0".
        keyfroms.Add("GradeId", "0");
        Post("http://openapi.readerapp.example/Book/GetCategoryList", keyfroms, callback);
    }
    public void GetBookModel(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Common/GetBookSemester", keyfroms, callback);
    }
    public static string Unicode2String(string source)
    {
        return new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase).Replace(
                                source, x => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
    }
    public void FixUserAuthenticationUser(UserAuthenticationData beas64, Action<JsonData> callback)
    {
        keyfroms.Clear();
        string json = JsonMapper.ToJson(beas64);
        // Inserts a comma between back-to-back objects, so "}{" becomes "},{". The replacement
        // applies to the whole text, string values included.
        json = json.Replace("}{", "},{");
        Regex regex = new Regex(@"(?i)\\[uU]([0-9a-f]{4})");
        string body = regex.Replace(json, m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        Debug.Log("OK 套中套");
        PostJson("http://openapi.readerapp.example/User/Authentication", body, callback);
    }
    public void GetHavingBook(string cardId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The card id is posted under the generic key "Id".
        keyfroms.Add("Id", cardId);
        Post("http://openapi.readerapp.example/DiscountsCard/GetHavingBook", keyfroms, callback);
    }
    public void GetUserCard(string _status, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The status string is posted under the key "Id".
        keyfroms.Add("Id", _status);
        Post("http://openapi.readerapp.example/DiscountsCard/GetCard", keyfroms, callback);
    }
    public void UseCard(string cardId, List<string> bookId, int platForm, Action<JsonData> callback)
    {
        keyfroms.Clear();
        JsonData jd = new JsonData();
        // Builds {"UserCardId":..., "UseType":..., "BookId":[...]} with the
        // placeholder-then-overwrite array pattern; for bookId ["12","30"], BookId becomes
        // ["12","30"], as strings.
        jd["UserCardId"] = cardId;
        jd["UseType"] = platForm;
        jd["BookId"] = new JsonData();
        for (int i = 0; i < bookId.Count; i++)
        {
            jd["BookId"].Add(i);
            jd["BookId"][i] = bookId[i];
        }
        // The full JSON body is written at error log level before sending.
        Debug.LogError(jd.ToJson());
        PostJson("http://openapi.readerapp.example/DiscountsCard/UseCard", jd.ToJson(), callback);
    }
    public void GetDistrict(string id, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The id is sent as parentId; GetProvince passes an empty string and GetCities passes a
        // province code.
        keyfroms.Add("parentId", id);
        Post("http://openapi.readerapp.example/Common/GetDistrict", keyfroms, callback);
    }
    public void DeleteUser(string UsersType, string FullName, string Email, string IDNumber, string IDType, string Education, string Province, string City, string Block, string School, Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/Authentication", keyfroms, callback);
    }
    public void GetStartOnline(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/StartOnline", keyfroms, callback);
    }
    public void GetEndOnline(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/User/EndOnline", keyfroms, callback);
    }
    public void ChangeUserType(int UserType, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The user type number is posted under the key "id".
        keyfroms.Add("id", UserType.ToString());
        Post("http://openapi.readerapp.example/User/UpdateUserType", keyfroms, callback);
    }
    //订单列表(旧版:每条一本书,PayState为是否已支付)
    public void GetOrderList(string pageIndex, string pageSize, string orderState, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Paging and state arrive as strings and are posted without conversion.
        keyfroms.Add("pageIndex", pageIndex);
        keyfroms.Add("pageSize", pageSize);
        keyfroms.Add("OrderState", orderState);
        Post("http://openapi.readerapp.example/Order/GetOrderList", keyfroms, callback);
    }
    //扫码支付:获取订单的付款二维码
    public void PluginsPayment(string orderId, string inviteCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("orderId", orderId);
        // A null invite code is sent as an empty field.
        keyfroms.Add("inviteCode", inviteCode ?? string.Empty);
        Post("http://openapi.readerapp.example/Shopping/PluginsPayment", keyfroms, callback);
    }
    //激活码激活书籍
    public void BookActivate(string bookId, string code, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("bookId", bookId);
        keyfroms.Add("code", code);
        Post("http://openapi.readerapp.example/Book/BookActivate", keyfroms, callback);
    }
    public void GetAllOrders(string orderState, string payState, int pageSize, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("OrderState", orderState);
        keyfroms.Add("PayState", payState);
        keyfroms.Add("pageSize", pageSize.ToString());
        // Always asks for the first page; only the page size is up to the caller.
        keyfroms.Add("pageIndex", "1");
        keyfroms.Add("order", "");
        keyfroms.Add("sort", "");
        Post("http://openapi.readerapp.example/Order/GetOrders", keyfroms, callback);
    }
    public void SaveGameStatus(string game, int score, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("Name", game);
        // The score is sent as its decimal string under "Score".
        keyfroms.Add("Score", score.ToString());
        Post("http://openapi.readerapp.example/Game/SaveGameStatus", keyfroms, callback);
    }
    public void GetGameRanks(string gameName, int num, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("name", gameName);
        // The ranking count is sent as a decimal string under "num".
        keyfroms.Add("num", num.ToString());
        Post("http://openapi.readerapp.example/Game/GetGameRanks", keyfroms, callback);
    }
    /// <summary>
    /// Splits a byte array into pieces of at most maxsize bytes, in order. maxsize must be
    /// positive: with zero, any non-empty input makes the division throw.
    /// </summary>
    public static List<byte[]> FileSlice(byte[] datas, int maxsize)
    {
        // When the data fits, the input array itself is returned in a one-element list, with no
        // copy; empty input also takes this path.
        if (datas.Length <= maxsize)
            return new List<byte[]>() { datas };

        List<byte[]> slices = new List<byte[]>();
        // Example: 2,500,000 bytes with maxsize 1,000,000 gives fullCount 2 and rest 500,000, so
        // three slices of 1,000,000, 1,000,000 and 500,000 bytes.
        int fullCount = datas.Length / maxsize;
        for (int i = 0; i < fullCount; i++)
            slices.Add(new byte[maxsize]);
        int rest = datas.Length - fullCount * maxsize;
        if (rest > 0)
            slices.Add(new byte[rest]);

        // One running index walks the input across all slices, so putting the slices back together
        // reproduces the input exactly.
        int index = 0;
        foreach (byte[] slice in slices)
        {
            for (int k = 0; k < slice.Length; k++)
            {
                slice[k] = datas[index];
                index++;
            }
        }
        return slices;
    }
    /// <summary>
    /// Coroutine, to be run with StartCoroutine. It posts each chunk in turn, waiting for each to
    /// finish, and after the last chunk posts a merge request. The callback gets null on failure,
    /// or the parsed reply to the final chunk upload.
    /// </summary>
    public static IEnumerator UploadDatas(byte[] datas, string folder, string filename, Action<JsonData> callback)
    {
        // When offline, the callback gets null and a tip is shown before any chunk is sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback?.Invoke(null);
            MonoSingleton<CommonTips>.GetInst().ShowTips("网络连接失败", true);
            yield break;
        }
        // Chunks are 1,000,000 bytes; a 2,500,000-byte file makes three upload requests and then
        // one merge.
        List<byte[]> fileDatas = FileSlice(datas, 1000000);
        // Every chunk and the merge carry this same guid value.
        string guid = "111111";
        int size = fileDatas.Count;
        for (int i = 0; i < size; i++)
        {
            WWWForm form = new WWWForm();
            form.AddField("guid", guid);
            // Each form carries one chunk plus the same folder, fileName and rename fields.
            form.AddBinaryData("file", fileDatas[i]);
            form.AddField("folder", folder);
            form.AddField("fileName", filename);
            form.AddField("rename", "false");
            string url = GetPostUrl("http://openapi.readerapp.example/Common/MaxUpload");
            UnityWebRequest uwr = UnityWebRequest.Post(url, form);
            // Each chunk request has a 20-second timeout.
            uwr.timeout = 20;
            uwr.SendWebRequest();
            // Yields one frame at a time until the request completes.
            while (!uwr.isDone)
                yield return null;
            // On a failed chunk the request is disposed, the callback gets null, and the thrown
            // exception ends the coroutine; chunks already sent are not undone.
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                uwr.Dispose();
                callback?.Invoke(null);
                throw new Exception(string.Format("COMMON_UPLOAD 请求失败:<color=cyan>{0}</color>", url));
            }
            // The reply is parsed and kept so the last chunk's reply can be handed to the callback
            // after the merge.
            JsonData data = JsonMapper.ToObject(uwr.downloadHandler.text);
            VLog.LogError("上传完分块");
            uwr.Dispose();

            // The merge reuses the final chunk's form, so it sends the same guid, folder, fileName
            // and rename fields along with that chunk's bytes.
            if (i == size - 1)
            {
                UnityWebRequest merge = UnityWebRequest.Post(GetPostUrl("http://openapi.readerapp.example/Common/Merge"), form);
                merge.timeout = 20;
                merge.SendWebRequest();
                while (!merge.isDone)
                    yield return null;
                if (merge.isHttpError || merge.isNetworkError)
                {
                    merge.Dispose();
                    callback?.Invoke(null);
                    throw new Exception(string.Format("COMMON_MERGE 请求失败:<color=cyan>{0}</color>", url));
                }
                VLog.LogError("Merge完毕");
                merge.Dispose();
                // The callback receives the final chunk's upload reply; the merge reply is not
                // read.
                callback?.Invoke(data);
            }
        }
    }
    /// <summary>
    /// Runs when a reply marks the session illegal: it fires the end-online event, then event 6000,
    /// then quits, in that order.
    /// </summary>
    void LoginDeviceChanges()
    {
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.APP_EndOnline);
        Singleton<EventMgr>.GetInst().EventTrigger(6000);
        Utils.Quit();
    }
    /// <summary>
    /// Sends form fields and turns every outcome into one callback call: null when offline or on
    /// any exception, otherwise the parsed JsonData.
    /// </summary>
    async void Post(string url, Dictionary<string, string> keys, Action<JsonData> callback)
    {
        // Offline: the callback gets null at once and a tip is shown; no request is built.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback?.Invoke(null);
            MonoSingleton<CommonTips>.GetInst().ShowTips("网络连接失败", true);
            return;
        }
        JsonData result;
        try
        {
            // GetData throws on HTTP or network errors and lets JSON parse errors through; both
            // are logged here and become a null callback.
            result = await GetData(url, keys);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            callback?.Invoke(null);
            return;
        }
        // If code is -1 and data is "illegal", LoginDeviceChanges runs first; the callback still
        // receives the result afterwards.
        if (int.Parse(CStringExt.TryParse(result, "code")) == -1 && CStringExt.TryParse(result, "data").Equals("illegal"))
            LoginDeviceChanges();
        callback?.Invoke(result);
    }
    /// <summary>
    /// Behaves exactly like Post, but the string argument is sent as a raw JSON body through the
    /// string overload of GetData.
    /// </summary>
    async void PostJson(string url, string keys, Action<JsonData> callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback?.Invoke(null);
            MonoSingleton<CommonTips>.GetInst().ShowTips("网络连接失败", true);
            return;
        }
        JsonData result;
        try
        {
            result = await GetData(url, keys);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            callback?.Invoke(null);
            return;
        }
        // Same illegal-session check as Post, applied to JSON requests.
        if (int.Parse(CStringExt.TryParse(result, "code")) == -1 && CStringExt.TryParse(result, "data").Equals("illegal"))
            LoginDeviceChanges();
        callback?.Invoke(result);
    }
    /// <summary>
    /// Builds a WWWForm from every pair, rewrites the URL, adds the auth headers, and waits for the
    /// reply. The form is filled before the first await, which is what lets callers reuse keyfroms.
    /// </summary>
    async Task<JsonData> GetData(string url, Dictionary<string, string> keys)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> pair in keys)
            form.AddField(pair.Key, pair.Value);
        url = GetPostUrl(url);
        UnityWebRequest uwr = UnityWebRequest.Post(url, form);
        // Form requests allow 200 seconds, while JSON requests allow only 20.
        uwr.timeout = 200;
        // The token is read from the current user info on each request, so a token changed by a
        // login applies to later requests.
        uwr.SetRequestHeader("Token", CUserInfoManager.instance.m_UserInfo.m_Token);
        uwr.SetRequestHeader("Client", DeviceUniqueIdentifier);
        uwr.SetRequestHeader("Platform", GetPlatformType);
        uwr.SendWebRequest();
        // Polls every 100 ms instead of awaiting completion directly; the reply is read only once
        // isDone is true.
        while (!uwr.isDone)
            await Task.Delay(100);
        // Either error kind disposes the request and throws with the rewritten URL in the message;
        // Post or PostJson catches it.
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            uwr.Dispose();
            throw new Exception(string.Format("请求失败:<color=cyan>{0}</color>", url));
        }
        // The text is parsed before Dispose, since disposing releases the download handler that
        // holds it.
        JsonData result = JsonMapper.ToObject(uwr.downloadHandler.text);
        uwr.Dispose();
        return result;
    }
    async Task<JsonData> GetData(string url, string json)
    {
        // The JSON string is sent as UTF-8 bytes through a raw upload handler with a JSON content
        // type.
        byte[] body = Encoding.UTF8.GetBytes(json);
        url = GetPostUrl(url);
        // The (url, method) constructor attaches no handlers, so the upload and download handlers
        // are set here; without the download handler there would be no reply text to parse.
        UnityWebRequest uwr = new UnityWebRequest(url, "POST");
        uwr.uploadHandler = new UploadHandlerRaw(body);
        uwr.SetRequestHeader("Token", CUserInfoManager.instance.m_UserInfo.m_Token);
        uwr.SetRequestHeader("Client", DeviceUniqueIdentifier);
        uwr.SetRequestHeader("Platform", GetPlatformType);
        uwr.SetRequestHeader("content-type", "application/json");
        uwr.downloadHandler = new DownloadHandlerBuffer();
        // 20-second timeout, against 200 seconds for form requests.
        uwr.timeout = 20;
        uwr.SendWebRequest();
        while (!uwr.isDone)
            await Task.Delay(100);
        // Error handling matches the form overload: dispose, then throw for the caller's catch.
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            uwr.Dispose();
            throw new Exception(string.Format("请求失败:<color=cyan>{0}</color>", url));
        }
        JsonData result = JsonMapper.ToObject(uwr.downloadHandler.text);
        uwr.Dispose();
        return result;
    }
    public void LoginActivate(string _code, string _activateCode, string _phone, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("code", _code);
        keyfroms.Add("activateCode", _activateCode);
        keyfroms.Add("phone", _phone);
        // Activation login also reports the device id in a "client" field, like the other login
        // calls.
        keyfroms.Add("client", DeviceUniqueIdentifier);
        Post("http://openapi.readerapp.example/Account/ActivateLogin", keyfroms, callback);
    }
    public void ActivateCodeGet(string _activateCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The activation code is looked up under the key "Id".
        keyfroms.Add("Id", _activateCode);
        Post("http://openapi.readerapp.example/Account/GetActivateCode", keyfroms, callback);
    }
    public void GetSubjects(string subjectId, Action<JsonData> action)
    {
        keyfroms.Clear();
        keyfroms.Add("Id", subjectId);
        Post("http://openapi.readerapp.example/Book/GetBookNodeSubjects", keyfroms, action);
    }
    public void AnswerSubjects(string subjectId, bool isTrue, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("subjectId", subjectId);
        // bool.ToString gives "True" or "False"; ToLower makes it "true" or "false".
        keyfroms.Add("istrue", isTrue.ToString().ToLower());
        Post("http://openapi.readerapp.example/Book/AnswerSubjects", keyfroms, callback);
    }
    public void GetKnowledgeData(int kid, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The knowledge id is logged before the request goes out.
        DebugHelper.Log("GetKnowledgeData:" + kid);
        keyfroms.Add("Id", kid.ToString());
        // Platform type and user name are sent as form fields as well as the usual headers.
        keyfroms.Add("PlatformType", GetPlatformType);
        keyfroms.Add("UserName", CUserInfoManager.instance.m_UserInfo.StrUserName);
        // Uses the second host prefix, which GetPostUrl also redirects when a base URL is set.
        Post("http://api.readerapp.example/BookNode/GetJsonData", keyfroms, callback);
    }
    public void GetBookDir(int bid, Action<JsonData> ResolverBookDir)
    {
        keyfroms.Clear();
        keyfroms.Add("Bookid", bid.ToString());
        // BookDirId is always "0"; only the book id varies.
        keyfroms.Add("BookDirId", "0");
        Post("http://api.readerapp.example/BookDir/GetBookDir", keyfroms, ResolverBookDir);
    }
    public void StartReadBook(int knowledgeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("BookNodeId", knowledgeId.ToString());
        // The knowledge id is sent as BookNodeId; ReadNodeStart uses the same endpoint with extra
        // fields.
        Post("http://openapi.readerapp.example/Book/StartReadBook", keyfroms, callback);
    }
    public void EndReadBook(int knowledgeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("BookNodeId", knowledgeId.ToString());
        Post("http://openapi.readerapp.example/Book/EndReadBook", keyfroms, callback);
    }
    /// <summary>
    /// PageName is the enum member's name and Type its integer value. RelevanceId is sent only when
    /// it is above zero, so the default of -1 leaves it out.
    /// </summary>
    public void StartRecord(eDataRecordPageType pageType, string name, int relevanceId = -1, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        keyfroms.Add("PageName", pageType.ToString());
        keyfroms.Add("Type", ((int)pageType).ToString());
        keyfroms.Add("Name", name);
        if (relevanceId > 0)
            keyfroms.Add("RelevanceId", relevanceId.ToString());
        Post("http://openapi.readerapp.example/ViewRecord/StartRecord", keyfroms, callback);
    }
    public void EndRecord(int id, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        // The id passed here is expected to come from the StartRecord reply.
        keyfroms.Add("Id", id.ToString());
        Post("http://openapi.readerapp.example/ViewRecord/EndRecord", keyfroms, callback);
    }
    public void ApplePayPreheat(List<int> idlist, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        // Builds {"list":[...]} with the same placeholder-then-overwrite pattern as DeleteCart and
        // sends it as JSON.
        JsonData jd = new JsonData();
        jd["list"] = new JsonData();
        for (int i = 0; i < idlist.Count; i++)
        {
            jd["list"].Add(i);
            jd["list"][i] = idlist[i];
        }
        PostJson("http://openapi.readerapp.example/Shopping/ApplePayPreheat", jd.ToJson(), callback);
    }
    public void ApplePaySuccess(string id, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        // The id is posted under "Id", as in ApplePayAgain.
        keyfroms.Add("Id", id);
        Post("http://openapi.readerapp.example/Shopping/ApplePaySuccess", keyfroms, callback);
    }
    public void ApplePayAgain(string id, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        keyfroms.Add("Id", id);
        Post("http://openapi.readerapp.example/Shopping/ApplePayAgain", keyfroms, callback);
    }
    public void ApplePayCoins(string payData, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        keyfroms.Add("Amount", payData);
        // payType is fixed at "2"; only the amount string comes from the caller.
        keyfroms.Add("payType", "2");
        Post("http://openapi.readerapp.example/Shopping/RechargeUserCoins", keyfroms, callback);
    }
    public void AppleRecharegeSuccess(string orderNum, Action<JsonData> callback = null)
    {
        keyfroms.Clear();
        // The order number is posted under the key "Id".
        keyfroms.Add("Id", orderNum);
        Post("http://openapi.readerapp.example/Shopping/AppleRechargeSuccess", keyfroms, callback);
    }
    //搜索知识点(页码从0开始;返回kid、name、bookid、bookname、imgurl)
    public void GetKnowledgeKeyName(string key, int pageIndex, int pageSize, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("key", key);
        keyfroms.Add("pageIndex", pageIndex.ToString());
        keyfroms.Add("pageSize", pageSize.ToString());
        // Paging values are sent as decimal strings.
        Post("http://openapi.readerapp.example/Book/GetKnowledgeKeyName", keyfroms, callback);
    }
    //学习进度(每本书的进度和最后学习的知识点)
    public void GetLearnProgress(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Book/GetLearnProgress", keyfroms, callback);
    }
    //收藏的知识点(按书、章、节)
    public void GetLearnCollection(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Book/GetLearnCollection", keyfroms, callback);
    }
    //收藏知识点
    public void AddBookNodeToMyFavorList(string bookNodeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("BookNodeId", bookNodeId);
        Post("http://openapi.readerapp.example/Book/AddBookNodeToMyFavorList", keyfroms, callback);
    }
    //取消收藏知识点
    public void CancelFavorList(string bookNodeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("BookNodeId", bookNodeId);
        Post("http://openapi.readerapp.example/Book/CancelFavorList", keyfroms, callback);
    }
    //开始阅读知识点(realID、guID标记本次阅读);与StartReadBook同一接口
    public void ReadNodeStart(string realID, string guID, string knowledgeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The same endpoint as StartReadBook, with realID and guID added to tell readings apart.
        keyfroms.Add("BookNodeId", knowledgeId);
        keyfroms.Add("realID", realID);
        keyfroms.Add("guID", guID);
        Post("http://openapi.readerapp.example/Book/StartReadBook", keyfroms, callback);
    }
    //结束阅读知识点;与EndReadBook同一接口
    public void ReadNodeEnd(string realID, string guID, string knowledgeId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Mirrors ReadNodeStart's fields, so both ends of a reading carry the same ids.
        keyfroms.Add("BookNodeId", knowledgeId);
        keyfroms.Add("realID", realID);
        keyfroms.Add("guID", guID);
        Post("http://openapi.readerapp.example/Book/EndReadBook", keyfroms, callback);
    }
    //首页/课程页书籍列表(页码从0开始,CategoryId为0时不分科目)
    public void GetHomePageBook(int CategoryId, int pageIndex, int pageSize, Action<JsonData> callback)
    {
        // Delegates with an empty GradeId.
        GetHomePageBook(CategoryId, pageIndex, pageSize, callback, string.Empty);
    }
    //按年级筛选的书籍列表(GradeId为空时不分年级)
    public void GetHomePageBook(int CategoryId, int pageIndex, int pageSize, Action<JsonData> callback, string GradeId)
    {
        keyfroms.Clear();
        // All four fields are always sent; GradeId goes out even when empty.
        keyfroms.Add("CategoryId", CategoryId.ToString());
        keyfroms.Add("pageIndex", pageIndex.ToString());
        keyfroms.Add("pageSize", pageSize.ToString());
        keyfroms.Add("GradeId", GradeId);
        Post("http://openapi.readerapp.example/Book/GetHomePageBook", keyfroms, callback);
    }
    //单本书籍简介(是否购买、价格)
    public void GetHomePageBook(int BookId, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("BookId", BookId.ToString());
        // Same endpoint as the list overloads, but only BookId is sent.
        Post("http://openapi.readerapp.example/Book/GetHomePageBook", keyfroms, callback);
    }
    //科目列表(全部年级)
    public void GetCategoryData(Action<JsonData> callback)
    {
        // Delegates to the string overload with "0".
        GetCategoryList("0", callback);
    }
    //下载图片并生成Sprite,下载失败时不回调
    public void LoadImage(string url, Action<Sprite> callback)
    {
        // Only the sprite from NetworkMgr's (success, result, sprite) callback is used; a failure
        // is logged with the URL.
        Singleton<NetworkMgr>.GetInst().GetSprite(url, (isSuccess, result, sprite) =>
        {
            if (isSuccess)
                callback?.Invoke(sprite);
            else
                Debug.LogError(string.Format("图片下载失败:<color=cyan>{0}</color>", url));
        });
    }
    //注册(手机号、验证码、密码,再加资料);与GetRegisterRequest同一接口
    public void GetRegister(string userName, string name, string phone, string password, string confirmPassword, string code, string jobId, string schoolId, string schoolName, string cardUrl, string inviteCode, string email, Action<JsonData> callback)
    {
        // Same endpoint as GetRegisterRequest, with profile fields added; the role and school ids
        // are sent as RoleId and DepartmentId.
        keyfroms.Clear();
        keyfroms.Add("code", code);
        keyfroms.Add("password ", password);
        keyfroms.Add("confirmPassword", confirmPassword);
        keyfroms.Add("phone", phone);
        keyfroms.Add("UserName", userName);
        keyfroms.Add("Name", name);
        keyfroms.Add("RoleId", jobId);
        keyfroms.Add("DepartmentId", schoolId);
        keyfroms.Add("SchoolName", schoolName);
        keyfroms.Add("CardImgUrl", cardUrl);
        keyfroms.Add("TeacherInviteCode", inviteCode);
        keyfroms.Add("Email", email);
        Post("http://openapi.readerapp.example/User/Register", keyfroms, callback);
    }
    public void GetRegister(string userName, string phone, string name, string nickName, string email, string country, string provinceCode, string cityCode, string districtCode, string schoolId, string schoolName, string className, string password, string confirmPassword, string code, string jobId, string inviteCode, string cardUrl, string vipCode, string grade, Action<JsonData> callback)
    {
        // The longest registration form: the fields of the shorter overload plus address codes,
        // nickname, class, VIP code and grade.
        keyfroms.Clear();
        keyfroms.Add("code", code);
        keyfroms.Add("password ", password);
        keyfroms.Add("confirmPassword", confirmPassword);
        keyfroms.Add("phone", phone);
        keyfroms.Add("UserName", userName);
        keyfroms.Add("Name", name);
        keyfroms.Add("NickName", nickName);
        keyfroms.Add("Email", email);
        keyfroms.Add("Country", country);
        keyfroms.Add("PCode", provinceCode);
        keyfroms.Add("CityCode", cityCode);
        keyfroms.Add("DistrictCode", districtCode);
        keyfroms.Add("DepartmentId", schoolId);
        keyfroms.Add("SchoolName", schoolName);
        keyfroms.Add("ClassName", className);
        keyfroms.Add("RoleId", jobId);
        keyfroms.Add("TeacherInviteCode", inviteCode);
        keyfroms.Add("CardImgUrl", cardUrl);
        keyfroms.Add("VipCode", vipCode);
        keyfroms.Add("Grade", grade);
        Post("http://openapi.readerapp.example/User/Register", keyfroms, callback);
    }
    //用户名是否已被使用(0未使用)
    public void CheckUserName(string userName, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The name is passed through unchanged; the reply says whether it is taken.
        keyfroms.Add("UserName", userName);
        Post("http://openapi.readerapp.example/User/CheckUserName", keyfroms, callback);
    }
    //手机号是否已注册(0未注册)
    public void GetCheckPhone(string phone, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        Post("http://openapi.readerapp.example/User/CheckPhone", keyfroms, callback);
    }
    //发送验证码(data为验证码);与MobileCode同一接口
    public void GetValidatePhoneAsync(string phone, string type, Action<JsonData> callback)
    {
        // Sends exactly the same request as MobileCode.
        MobileCode(phone, type, callback);
    }
    //核对验证码(不消耗验证码)
    public void CheckSmsCode(string phone, string code, string type, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("phone", phone);
        keyfroms.Add("code", code);
        // The type is sent with phone and code, so it must match the type used when the code was
        // requested.
        keyfroms.Add("type", type);
        Post("http://openapi.readerapp.example/Common/CheckSmsCode", keyfroms, callback);
    }
    //邀请码是否有效
    public void GetValidInviteCode(string inviteCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("InviteCode", inviteCode);
        Post("http://openapi.readerapp.example/User/ValidInviteCode", keyfroms, callback);
    }
    //教师邀请码是否有效
    public void GetValidTeacherInviteCode(string inviteCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        keyfroms.Add("InviteCode", inviteCode);
        Post("http://openapi.readerapp.example/User/ValidTeacherInviteCode", keyfroms, callback);
    }
    //上传证件照片(data.imageUrl)
    public void UpLoadingCard(Texture2D texture, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // EncodeToPNG needs a readable texture. The base64 text is about 4/3 the PNG size, so a
        // 300,000-byte PNG becomes a 400,000-character field.
        keyfroms.Add("image", Convert.ToBase64String(texture.EncodeToPNG()));
        Post("http://openapi.readerapp.example/Common/UpLoadingCard", keyfroms, callback);
    }
    //修改用户资料(code为换手机号时的验证码)
    public void UpdateUserInfo(string userId, string phone, string name, string userAccount, string userName, string email, string grade, string country, string provinceCode, string cityCode, string districtCode, string schoolName, string focusCateId, string className, string reserved, string schoolId, string jobId, string cardUrl, string inviteCode, string code, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The id, phone and code fields travel together so the server can check a phone change
        // against the code.
        keyfroms.Add("Id", userId);
        keyfroms.Add("Phone", phone);
        keyfroms.Add("Name", name);
        keyfroms.Add("UserAccount", userAccount);
        keyfroms.Add("UserName", userName);
        keyfroms.Add("Email", email);
        keyfroms.Add("Grade", grade);
        keyfroms.Add("Country", country);
        keyfroms.Add("PCode", provinceCode);
        keyfroms.Add("CityCode", cityCode);
        keyfroms.Add("DistrictCode", districtCode);
        keyfroms.Add("SchoolName", schoolName);
        keyfroms.Add("FocusCateId", focusCateId);
        keyfroms.Add("ClassName", className);
        keyfroms.Add("DepartmentId", schoolId);
        keyfroms.Add("RoleId", jobId);
        keyfroms.Add("CardImgUrl", cardUrl);
        keyfroms.Add("TeacherInviteCode", inviteCode);
        keyfroms.Add("code", code);
        Post("http://openapi.readerapp.example/User/UpdateUserInfo", keyfroms, callback);
    }
    public void UpdateUserInfo(CUserInfo info, Action<JsonData> callback)
    {
        // Maps the user record onto the 20-string overload by position. Every parameter is a
        // string, so arguments in the wrong order would still compile. Country is fixed to "cn"
        // and the reserved slot to an empty string.
        UpdateUserInfo(info.StrUserID, info.StrPhoneNumber, info.StrName, info.StrUserAccount, info.StrUserName, info.m_strMail, info.m_strGrade, "cn", info.m_strPCdoe, info.m_strCityCdoe, info.m_strDistrictCode, info.StrSchoolName, info.m_strFocusCateId, info.m_strClassName, string.Empty, info.StrSchoolID, info.StrJobID, info.m_strCardURL, info.m_teacherInviteCode, info.m_strCode, callback);
    }
    //找回密码;与UserGetPassword同一接口
    public void GetResetPassword(string phone, string newPassword, string code, Action<JsonData> callback)
    {
        // Reorders the arguments: phone comes first here but last in UserGetPassword.
        UserGetPassword(newPassword, code, phone, callback);
    }
    //修改密码;与UserChangePassword同一接口(确认密码在本地核对)
    public void GetChangePassword(string userName, string oldPassword, string newPassword, string confirmPassword, Action<JsonData> callback)
    {
        // Only the old and new passwords reach the server.
        UserChangePassword(oldPassword, newPassword, callback);
    }
    //核对原密码
    public void GetCheckOldPassWord(string userName, string oldPassword, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // Only the old password is posted; the server identifies the user from the Token header.
        keyfroms.Add("oldPassword", oldPassword);
        Post("http://openapi.readerapp.example/User/CheckOldPassword", keyfroms, callback);
    }
    //省份(国家下一级地区);与GetDistrict同一接口
    public void GetProvince(string country, Action<JsonData> callback)
    {
        // Asks for the top level by sending an empty parentId.
        GetDistrict(string.Empty, callback);
    }
    //城市;与GetDistrict同一接口
    public void GetCities(string provinceCode, Action<JsonData> callback)
    {
        // The province code becomes the parentId of the district query.
        GetDistrict(provinceCode, callback);
    }
    //城市下的学校
    public void GetSchoolList(string cityCode, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The city code is sent as CityCode, not as a parentId as in GetDistrict.
        keyfroms.Add("CityCode", cityCode);
        Post("http://openapi.readerapp.example/Common/GetSchoolList", keyfroms, callback);
    }
    //职业列表
    public void GetJOBList(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Common/GetJobList", keyfroms, callback);
    }
    //AR识别图片列表(kid、name、path)
    public void GetKnowledgeAllARInfo(Action<JsonData> callback)
    {
        keyfroms.Clear();
        Post("http://openapi.readerapp.example/Book/GetKnowledgeAllARInfo", keyfroms, callback);
    }
    //按识别图片名取知识点(Id、BookID、BookName)
    public void GetKnowledgeByImgName(string imgName, Action<JsonData> callback)
    {
        keyfroms.Clear();
        // The image name is passed through unchanged as ImgName.
        keyfroms.Add("ImgName", imgName);
        Post("http://openapi.readerapp.example/Book/GetKnowledgeByImgName", keyfroms, callback);
    }
    /// <summary>
    /// Public data URI string holding base64-encoded PNG image data.
    /// </summary>
    public string imgbase64 = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAEsAAABLCAMAAAAPkIrYAAAAwFBMVEX///8kRkF5RTSrNgKqQwusSRa5SgazTBHGSQK7UxfGVQe7WCHGWxfUWwXFXiDmWADVYhFshXrLZSngaRHzYwDmaQbHcEKteGnwbwbqcRP6dQW6hXDbgEH/fQXTjF6Tpp7ImoDepIHMq5PNuZ3TwKLmuqLWxKnXybHqxK7UzrjkybfxxK/ez7jS1MTm0MD5zLb60bzq2cb828Xt4tr84sz259Lx6OP95tD06dv96NP969f/7Nb+7tn/8t//+un//vq3ygTiAAAAAXRSTlMAQObYZgAACw9JREFUeNqNmMuT4zhyxj9kAgRJiZS6qvox1TPl8a69sRcf9jIRPvlv3+scfHH44kPHumdqume6HhIpPkAgEz6oqruqn0aEIkQI/PHLBzJBWQA/3f5GjQ6sibc7YPHB66Jlq11sDht3dTJPnnhCOXMTHe/ChjEIEtwW8KsUQUX9M2DxH911TC3mXIeMtFT1LpK4pcxjwzDcndhutdTC2Gc/BsOrrQRdlnUvVfFO4E5LA53nv7V/t+gGIM/lxPALJj2gmNQH+DHe6hYy9sU48wHIDDWp1G5uSEFga8a6ueZr/d5HoAfsTzewPSRWC+LcSpGmEw4zQxxGDrXYVut+Qi1JHJxolSbZgrpYL6ubBdudTYsHgP4nOwJUspVm3oktBuaw57WF25vMfpzQKkV2cXQEioqovpp27SDTWoa6n8v2YG8qFwGMdgHUsgSVAm4vSL44hBPheuKa/FwCvaCWSUFQ1AGza/SmzrJbLcF0WhvRZAFgsQrA1LslJmNHpuiZ277bhmhL2ttqohjXQjUfiNUtURyCGgKBh4LN1PnVDQEAoBbkMQ3qoqPZVgOf9vuyCn1GSftCZg6oY+IZnDPcEquJkS0f1m5YeNsXYcco8xFmOUa5SZWLSJUMqIRZiMQ6d1UKOMBDacAKpc7wAVWomh48nrVdMSfUMWz0TpildDgUKBUCcaNhBQsMgJsnMVQBHlHVVR0VU1a2wigj1ubqj2fbABtBtZuNHlmBEhPmhrPNYAHcEpEN9lU5YyqL2ahUzUi0r3gJBXPt4jSvzvqo5CKDaWj4aKTNarOsnVqF2gBxMZGYqiu2cclVExBlXYeAdCb9Ge0G48NCeaybSFCMngFwPLJcpGKefITz+0ASFEqmDKaVOfkVQsC6xhixoZ1W53K538fCM1TAQqAEhbN3LKYooeAR6ja37DSII1svG8LBs8SAdY3dQq0fsd1kc5H/uLn2zSgMgR6eDMYPOd35PpLVYhujeqhXrheIi5fU8DUKiQe3IewCnZk46/d1QuLnz19fDjaywGmeVwPjflhw5TUGRFOLsg1ikkOWt5VWwqm0gitUTU59vGgEMCr2YnsZZK4Ro5mYRdkuBgBsNYwqC1EBAF5ms+Lh2ZTzaKwJhkebqPFx0fyn85QBwEhq29dvZlT77JbJ3SJkLwrA9t1Ept2n/EQjFQdUXE79i7fZ5MFuAYS6kSVK/eeN3KU3TLI/yOVhIAOTFKVeN54VsL+RFcJZ3POsnIOBQyFj28HkdL3y3qND05iTWvTeL4TXOMFlrqJUCLYcbU+FAtZaZEzq65uSaLZwEJawcddYjbk1ABq/dQbpvYtBb3CRN/5/51oarHCrBXXWCayBsOZ5Zj+z6mm/1IMUcR5Xw4jtv2QY5MmZnMwHVnpqY6ZzfrWswqEAWaSYVhOsi2bdz86Jq5fkRx6v0d56scsqhb9kNflXWODMCukHYQqD9Dy8XgnxYnO0ogmw9ZgiyggT3RbawQY/KAnH5RS9F/cLfkDuo8UHFDRbytCLfb9KzNC7TWTheGAfo4uH6FAotTexGjcx5zivYK9wETMaCB6M7Iar7tlzXPzXYmOLW6dwAFkFpZUFRbOeACjTZhS4A2cWZ0y0yM4gW0F+kOD/CezW9ebiNWXHlJzJ6hYLFgWgQC2LNWwxIzzpFQAUGSstbn7F7k/nyb7XRv8AgN06f9ePcbeyMtnf6am1oBmc4TQEMJMAEqtytsnLep114+jXVwBebZWrO5jJHQAk9G0TTdrXqljkl5UlnZzMUALAxAs0FSvhtPahLbJW0FcAgKsf30mT7lg7AGjhwrPfs9dk/a33abBxz/XeegUtAAuamB3FyG7JlU0Q94+jmA5P32ItAJAJAC5OUHXt2SULyUgJaOxQpwUEiA/5LEwVFA4RFqb2ADK6I6sFXryrjmFMfx3RngCg3MC7fjkZ8uzZbkPYrK6KQiHUB1+rEABwcusmAXyfVs8BrKejMLgf7xKtP90sSyBCLufWXtU1wUeIVE1fNNExoBG01FtkGMQdAOCiepBfdr59cvwW2vVlvT7Ecq8My8u2F3OaZ9RgYEgnjAi3NC9chFIstzsAF0chR1VZX1zdJUcJD1TD3trooq3mKysy1SU0xhrAvJpZMz/1oiCQPjupcXK/qwFka8auPApT1o2JKEI7GA/rY9p0OtUEiHOcvRu4tsv3TWAQoFptHm8f0+11Si/eratpz02q2r3hPCD70VoBzGrZsfCK4pXJcSmX8ocmuQhABejae9AM2Ksx+pdvjEV3SFT2RVvvr7Tm8QRiU9LcYkkrzMO2V5495lQ2WTIBEap2AfKxeg0nGTOer9+EP4+1agFxGQ4WpboowQbWbtsnH1NzPRezE+OiGw8rUoJCAbXvnhoAyG/bMsWnwm+6i6wQjChgMxwQBDPIHhhyWIrFoitmdvbJbR1hkUHQu11fvENVh3lY1ZPjiEN3Xo0ATCMjBPBmiGUxS23hoggEjJhd78YT0iJWazn6ChCMq2LQKWLjJwdydj5vAgC3H58X1hgEY7Gwi7Dbfu1CEkaUbXkW3+w2M4cS5lhzlII0AQ20EQ0kZJycIpIAPqbdVgHEwkGlgLXJ12BRF+WfzgGcvJ0QXz5LONbkrD6oRY/mpmYoKakRmMy6fh1f3gAEgYtkKG1PbWwikwsqL88VwJPtL7DnutAxyVlT3aMp/M3rf5+OCWYAKJpfpx/0RAkGgIovqhKW422x5cSbU2T8kcqzC+QIzgALoIAUECfTd5fbVoIADMCbX4YLP4JAWd066cYRomWU0jcUK83muqzfXZ7f94m7kpCtyTm9qN+82RVtfayFV3v8qxkIYDeiuJUX1hjAwu1rGV1cxES7yd//evn9facXgBRABqyZXk675Y0DAdBp850uDgAZLZ5lMKAK29NJx4sldFtsxL7zY79+1MBMBmCAgV6a8TZDwfUFIu4Oz9kCJuuxPQ3b1ZCWYtVlKzyGl2nJ9wTSY4u+0zkQvwQMcpaM4zRJn9+fDmxhdqfuChWGXy4SxINKfW8kHd9cABAAYkQl80j09AEFK4YjnBZwrzebtA67zZ2FSmC5x+CIIjxGEYaH5fbJToTV5GzMf/94jtMZZChHY0hJGe+PEXT8PELBHOTBhO2LvnWbjoKs5dX+7LSeyvy6ejqzAUgZgJKCAAbh/m3lbrB0Dy/tyPbGC2N2pSt202/FsBqnovXRcAZB+aiHAVL62MLrRzrtD90iI1d7XRas6mXEelp8+J9/swKTAVLw3Y0KGDw4hYH6+Ein5faGqmVvvYvhxhepHrl02P92ngxMfmDVMYIPUJy6x96zhp+KAgoneJdWlk+uFKv025lLgMGHBzMeD8YfH0XCApbV2aSkJL8P2J9t9tFtbi7/+Rgp5I+Dd4/6PX80b2EEFCMgkPLkuixvvFNx7u3Z+u5Ug88NO91+jILFAyfYJ2sd61sjcy77q+ahnz8SZfru04fYhxeSHazUOpfAFt36CyRD+Xb6jF77eJUATGalRTC5X31eGOPQfdZy+8kMIUdMQDZz9Vnzpi593omfsvR93eqLT4QZmqfpC+H4DOvDfWlq9P9p3rdYwPiRxxi3k/ny8q+xTBrWH2V6+grq67o+MjD/IV9DfYMlj1Bv81dR32CNm/cO+zYK9ssbBUCj5r2vvokiW8xf/DHbVpe7UmNuPqrPn47C1l9hrd+XL9tP30Khtj//rf8Syq2BYmEAPPXfDHPzs0WLL6zLTx40x/xNVAuLv+OncflMADJ54E5YqvX2a54//u/7f5vUXbdZ92WpAAAAAElFTkSuQmCC";
}
