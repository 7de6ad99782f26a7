/*
 * Extension helpers that turn LitJson nodes from server responses into the app's data objects and
 * format strings for display. Nearly every field goes through TryParse, which yields an empty
 * string for a missing key, and then through int, float or bool TryParse. A missing or malformed
 * value therefore becomes 0, 0f or false rather than an error. Nested chapters, child nodes and
 * images are kept as raw JsonData, while order lines and platforms are expanded here. Money
 * strings get a yuan prefix, and comma-separated text becomes Unity vectors.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public static class CStringExt
{
    /// <summary>
    /// Matches by substring, not equality: { "abc", "de" } with key "b" returns true at the first
    /// element, and an empty array returns false.
    /// </summary>
    public static bool Contains(this string[] parm, string key)
    {
        foreach (var item in parm)
        {
            if (item.Contains(key))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Json对象是否有这个键
    /// </summary>
    public static bool Contains(this JsonData js, string key)
    {
        return ((IDictionary)js).Contains(key);
    }

    /// <summary>
    /// 尝试读取Json值(存在不读,不存在返回空)
    /// </summary>
    /// <param name="js"></param>
    /// <param name="key">键值</param>
    /// <returns></returns>
    public static string TryParse(this JsonData js, string key)
    {
        // The key test goes through the IDictionary view of the node. A missing key is logged and
        // turned into an empty string, so a caller that parses it into a number or bool gets the
        // default; for example, no Sort key gives "" and then sort 0.
        if (((IDictionary)js).Contains(key))
        {
            return ObjToString(js[key]);
        }
        else
        {
            Debug.LogError(string.Format("JSON键值 {0} 不存在！ ",key));
            return string.Empty;
        }
    }

    /// <summary>
    /// 将对象转为字符串对象，如果对象为空，返回空
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public static string ObjToString(this object source)
    {
        // A null source becomes an empty string instead of throwing.
        return source == null ? string.Empty : source.ToString();
    }

    /// <summary>
    /// 金额显示规格
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToPriceStr(this string str)
    {
        // For "12.5" the result is "¥ 12.5". The two variants below add a full-width colon, and
        // the last one also adds a trailing 元.
        return "¥ " + str;
    }

    public static string ToPriceStr2(this string str)
    {
        return "¥ ：" + str;
    }

    public static string ToPriceStr3(this string str)
    {
        return "¥ ：" + str+"元";
    }

    #region 数据格式和单位转换

    /// <summary>
    /// 扩展方法，Json转换为Vector2
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Vector2 JsonToVector2(this JsonData data)
    {
        // Null input, text with no comma and a wrong number of parts all return the zero vector
        // with a log entry.
        if (data == null)
        {
            Debug.LogWarning("JsonToVector2 Error!");
            return Vector2.zero;
        }
        if (data.ToString().Contains(",") == false)
        {
            Debug.LogWarning("JsonToVector2 Error!");
            return Vector2.zero;
        }
        Vector2 v = new Vector2();
        // The node's text is split on commas, so "1.5,2" gives (1.5, 2). "1,2,3" has three parts
        // and falls to the error branch, leaving (0, 0).
        string[] vecArr = data.ToString().Split(',');
        if (vecArr != null && vecArr.Length == 2)
        {
            // A part that fails to parse leaves that component at 0, since float.TryParse writes 0
            // on failure.
            float.TryParse(vecArr[0], out v.x);
            float.TryParse(vecArr[1], out v.y);
        }
        else
        {
            Debug.LogError("JsonToVector2 Error!");
        }
        return v;
    }

    /// <summary>
    /// 扩展方法，Json转换为Vector3
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Vector3 JsonToVector3(this JsonData data)
    {
        if (data == null)
        {
            Debug.LogWarning("JsonToVector3 Error!");
            return Vector3.zero;
        }
        if (data.ToString().Contains(",") == false)
        {
            Debug.LogWarning("JsonToVector3 Error!");
            return Vector3.zero;
        }
        Vector3 v = new Vector3();
        // This follows the same rule as JsonToVector2 but needs exactly three parts. "1,2,3" gives
        // (1, 2, 3), while "1,2" passes the comma check, logs an error and returns (0, 0, 0).
        string[] vecArr = data.ToString().Split(',');
        if (vecArr != null && vecArr.Length == 3)
        {
            float.TryParse(vecArr[0], out v.x);
            float.TryParse(vecArr[1], out v.y);
            float.TryParse(vecArr[2], out v.z);
        }
        else
        {
            Debug.LogError("JsonToVector3 Error!");
        }
        return v;
    }

    #endregion

    #region 等于

    /// <summary>
    /// 截取字符串,如果不以...结尾就添加 . . .
    /// </summary>
    /// <param name="str"></param>
    /// <param name="limitLenght"></param>
    /// <returns></returns>
    public static string SubstringAddEndStr(string str, int limitLenght = 12, string addEndStr = "...",int startIndex = 0)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // Any text longer than limitLenght is cut and always gets addEndStr. With the
            // defaults, a 12-character string comes back as itself; shorter text is returned as
            // is.
            if (str.Length > limitLenght)
            {
                // Substring needs startIndex + limitLenght to stay within the string. With a
                // nonzero startIndex, a string only slightly longer than the limit throws
                // ArgumentOutOfRangeException.
                str = str.Substring(startIndex, limitLenght);
                str += addEndStr;
            }
        }

        return str;
    }

    #endregion

    #region 转换为实体对象

    public static BookInfo GetBookInfo(this JsonData data)
    {
        BookInfo bookInfo = new BookInfo();
        // Null input gives an empty BookInfo. Otherwise, when their keys are missing, numeric and
        // bool fields fall back to 0 or false, price fields to 0f and text fields to an empty
        // string.
        if (data == null) return bookInfo;

        // CategoryId is parsed straight into the field through out, so a missing key sets it to 0.
        int.TryParse(TryParse(data, "CategoryId"), out bookInfo.CategoryId);

        try
        {
            // Category.Name is nested, so a missing or non-object Category throws, and the empty
            // catch leaves CategoryName as it was.
            bookInfo.CategoryName = ObjToString(data["Category"]["Name"]);
        }
        catch
        {
        }

        bookInfo.Name = TryParse(data, "Name");
        bookInfo.ShortDescription = TryParse(data, "ShortDescription");
        bookInfo.FullDescription = TryParse(data, "FullDescription");
        bookInfo.MetaKeywords = TryParse(data, "MetaKeywords");
        bookInfo.BuyExpirationDays = TryParse(data, "BuyExpirationDays"); ;
        bookInfo.OrderMinimumQuantity = TryParse(data, "OrderMinimumQuantity");
        bookInfo.OrderMaximumQuantity = TryParse(data, "OrderMaximumQuantity");
        bool disableBuyButton;
   
        // bool.TryParse ignores case, so "True" and "true" both give true; anything else,
        // including an empty string, gives false.
        bool.TryParse(TryParse(data, "DisableBuyButton"), out disableBuyButton);
        bookInfo.DisableBuyButton = disableBuyButton;
        float price;
        float.TryParse(TryParse(data, "Price"), out price);
        bookInfo.Price = price;
        float oldPrice;
        float.TryParse(TryParse(data, "OldPrice"), out oldPrice);
        bookInfo.OldPrice = oldPrice;
        bookInfo.DiscountsStartDateTime = TryParse(data, "DiscountsStartDateTime");
        bookInfo.DiscountsEndDateTime = TryParse(data, "DiscountsEndDateTime");
        bookInfo.Sort = TryParse(data, "Sort");
        bool published;
        bool.TryParse(TryParse(data, "Published"), out published);
        bookInfo.Published = published;
        bookInfo.Discounts = TryParse(data, "Discounts");
        bookInfo.GradeId = TryParse(data, "GradeId");
        bookInfo.SemesterId = TryParse(data, "SemesterId");
        bookInfo.Semester = TryParse(data, "Semester");

        // The JsonData created here is replaced at once, and the field takes whatever the indexer
        // returns. Unlike TryParse, this indexing has no missing-key check, and the same holds for
        // BookImages.
        bookInfo.Chapter = new JsonData();
        bookInfo.Chapter = data["Chapter"];
        bookInfo.BookImages = new JsonData();
        bookInfo.BookImages = data["BookImages"];
        // Id uses int.Parse, not TryParse, so a missing or non-numeric Id throws FormatException
        // and no BookInfo is returned.
        bookInfo.Id = int.Parse(TryParse(data, "Id"));
        bool isValid;
        bool.TryParse(TryParse(data, "IsValid"), out isValid);
        bookInfo.IsValid = isValid;

        return bookInfo;
    }

    public static ChapterInfo GetChapterInfo(this JsonData json)
    {
        ChapterInfo chapter = new ChapterInfo();
        if (json == null) return chapter;
        int sort;
        int.TryParse(TryParse(json, "Sort"), out sort);
        chapter.Sort = sort;
        int bookid;
        int.TryParse(TryParse(json, "BookId"), out   bookid);
        chapter.BookId = bookid;
        chapter.Name = TryParse(json, "Name");
        chapter.Description = TryParse(json, "Description");
        int parentid;
        int.TryParse(TryParse(json, "ParentId"), out parentid);
        chapter.ParentId = parentid;
        int complex;
        int.TryParse(TryParse(json, "ComplexLevel"), out complex);
        chapter.ComplexLevel = complex;
        bool published;
        bool.TryParse(TryParse(json, "Published"), out published);
        chapter.Published = published;
        // Code stays text here, while GetLessonInfo parses the same key into an int.
        chapter.Code = TryParse(json, "Code");

        bool free;
        bool.TryParse(TryParse(json, "Free"), out free);
        chapter.Free = free;

        bool lastNode;
        bool.TryParse(TryParse(json, "LastNode"), out lastNode);
        chapter.LastNode = lastNode;
        // BookModels stays as text and ChildNode as a raw node; neither is parsed further here.
        chapter.BookModels = TryParse(json, "BookModels");

        chapter.ChildNode = new JsonData();
        chapter.ChildNode = json["ChildNode"];

        int id;
        // Unlike GetBookInfo, a missing Id here gives 0 instead of throwing.
        int.TryParse(TryParse(json, "Id"), out id);
        chapter.Id = id;
        bool isvalid;
        bool.TryParse(TryParse(json, "IsValid"), out isvalid);
        chapter.IsValid = isvalid;

        return chapter;
    }

    public static HomePageBookInfo GetHomePageBookInfo(this JsonData data)
    {
        HomePageBookInfo bookData = new HomePageBookInfo();
        if (data == null) return bookData;
        // Home-page entries read flat CategoryName, GradeName and SemesterName keys instead of
        // nested objects, and Id fills m_BookId.
        int.TryParse(TryParse(data, "CategoryId"), out bookData.m_CategoryId);
        bookData.m_CategoryName = TryParse(data, "CategoryName");
        int.TryParse(TryParse(data, "Id"), out bookData.m_BookId);
        bookData.m_BookName = TryParse(data, "Name");
        int.TryParse(TryParse(data, "GradeId"), out bookData.m_GradeId);
        bookData.m_GradeName = TryParse(data, "GradeName");
        bookData.m_SemesterName = TryParse(data, "SemesterName");
        int.TryParse(TryParse(data, "PointCount"), out bookData.m_KPointCount);
        int.TryParse(TryParse(data, "LearningNumber"), out bookData.m_LearnigCount);
        // The flag comes from the IsFree key here, while the hot-knowledge and search readers use
        // Free.
        bool.TryParse(TryParse(data, "IsFree"), out bookData.m_Free);
        int price = 1;
        int.TryParse(TryParse(data, "Price"), out price);
        
        return bookData;
    }

    public static HomePageHotKnowledgeInfo GetHomePageHotKnowledgeInfo(this JsonData data)
    {
        HomePageHotKnowledgeInfo hotknowledgeInfo = new HomePageHotKnowledgeInfo();
        if (data == null) return hotknowledgeInfo;
        hotknowledgeInfo.m_KnowledgeName = TryParse(data, "Name");
        // Id here fills the knowledge point id, and the owning book comes from BookId below.
        int.TryParse(TryParse(data, "Id"), out hotknowledgeInfo.m_KnowledgeId);
        hotknowledgeInfo.m_GradeName = TryParse(data, "GradeName");
        int.TryParse(TryParse(data, "GradeId"), out hotknowledgeInfo.m_GradeId);
        hotknowledgeInfo.m_SemesterName = TryParse(data, "SemesterName");
        int.TryParse(TryParse(data, "UserCount"), out hotknowledgeInfo.m_UserCount);
        bool.TryParse(TryParse(data, "Free"), out hotknowledgeInfo.m_Free);
        hotknowledgeInfo.m_CategoryName = TryParse(data, "CategoryName");
        int.TryParse(TryParse(data, "BookId"), out hotknowledgeInfo.m_BookId);

        return hotknowledgeInfo;
    }

   

    public static CSearchInfo GetSearchInfo(this JsonData data)
    {
        CSearchInfo search = new CSearchInfo();
        if (data == null) return search;
        // Search results carry the knowledge point id and name in Id and Name, plus BookId for the
        // owning book.
        int.TryParse(TryParse(data, "Id"), out search.m_KId);
        search.m_KName = TryParse(data, "Name");
        int.TryParse(TryParse(data, "BookId"), out search.m_BookId);
        search.m_CategoryName = TryParse(data, "CategoryName");
        search.m_GradeName = TryParse(data, "GradeName");
        search.m_SemesterName = TryParse(data, "SemesterName");
        bool.TryParse(TryParse(data, "Free"), out search.m_Free);
        return search;
    }

    public static QueryBookInfo GetQueryBookInfo(this JsonData data)
    {
        QueryBookInfo queryBookInfo = new QueryBookInfo();
        if (data == null) return queryBookInfo;

        int.TryParse(TryParse(data, "Number"), out queryBookInfo.Number);
        // This key is the lowercase id, and key lookup matches the text exactly, so a payload that
        // uses Id leaves the field at 0.
        int.TryParse(TryParse(data, "id"), out queryBookInfo.id);
        queryBookInfo.Name = TryParse(data, "Name");
        queryBookInfo.CategoryName = TryParse(data, "CategoryName");
        queryBookInfo.GradeName = TryParse(data, "GradeName");
        queryBookInfo.DictionariesName = TryParse(data, "DictionariesName");
        // BookNodesCount is kept as text, not parsed to a number.
        queryBookInfo.BookNodesCount = TryParse(data, "BookNodesCount");

        return queryBookInfo;
    }

    public static BuyBookInfo OrderAllBookInfo(this JsonData data)
    {
        BuyBookInfo buyBookInfo = new BuyBookInfo();
        if (data == null) return buyBookInfo;

        int.TryParse(TryParse(data, "Number"), out buyBookInfo.Number);
        int.TryParse(TryParse(data, "id"), out buyBookInfo.id);
        buyBookInfo.Name = TryParse(data, "Name");
        buyBookInfo.CategoryName = TryParse(data, "CategoryName");
        buyBookInfo.GradeName = TryParse(data, "GradeName");
        buyBookInfo.DictionariesName = TryParse(data, "DictionariesName");
        buyBookInfo.BookNodesCount = TryParse(data, "BookNodesCount");
        // The fields match GetQueryBookInfo plus TimeStamp, which is kept as the raw text from the
        // server.
        buyBookInfo.TimeStamp = TryParse(data, "TimeStamp");

        return buyBookInfo;
    }

    /// <summary>
    /// 课程信息实体
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static LessonInfo GetLessonInfo(this JsonData data)
    {
        LessonInfo lesson = new LessonInfo();
        if (data == null) return lesson;
        int sort;
        int.TryParse(TryParse(data, "Sort"), out sort);
        lesson.Sort = sort;
        int bookid;
        int.TryParse(TryParse(data, "BookId"), out bookid);
        lesson.BookId = bookid;
        lesson.Name = TryParse(data, "Name");
        lesson.Description = TryParse(data, "Description");
        int parentid;
        int.TryParse(TryParse(data, "ParentId"), out parentid);
        lesson.ParentId = parentid;
        int complex;
        int.TryParse(TryParse(data, "ComplexLevel"), out complex);
        lesson.ComplexLevel = complex;
        bool published;
        bool.TryParse(TryParse(data, "Published"), out published);
        lesson.Published = published;

        int code;
        // Code is parsed to an int here, so a non-numeric code becomes 0.
        int.TryParse(TryParse(data, "Code"), out code);
        lesson.Code = code;
        bool free;
        // Free is filled from the IsLock key, so it holds the server's lock flag unchanged, not
        // its inverse.
        bool.TryParse(TryParse(data, "IsLock"), out free);
        lesson.Free = free;
        bool lastNode;
        bool.TryParse(TryParse(data, "LastNode"), out lastNode);
        lesson.LastNode = lastNode;
        int id;
        int.TryParse(TryParse(data, "Id"), out id);
        lesson.Id = id;
        bool isvalid;
        bool.TryParse(TryParse(data, "IsValid"), out isvalid);
        lesson.IsValid = isvalid;
        lesson.ChildNode = new JsonData();
        // ChildNode keeps the raw child list, unlike GetKnowledgePointInfo, which reads no
        // children.
        lesson.ChildNode = data["ChildNode"];

        return lesson;
    }

    public static KnowledgePointInfo GetKnowledgePointInfo(this JsonData data)
    {
        KnowledgePointInfo knowledge = new KnowledgePointInfo();
        if (data == null)
        {
            Debug.Log("no data");
            return knowledge;
        }
        int sort;
        int.TryParse(TryParse(data, "Sort"), out sort);
        knowledge.Sort = sort;
        int bookid;
        int.TryParse(TryParse(data, "BookId"), out bookid);
        knowledge.BookId = bookid;
        knowledge.Name = TryParse(data, "Name");
        knowledge.Description = TryParse(data, "Description");
        int parentid;
        int.TryParse(TryParse(data, "ParentId"), out parentid);
        knowledge.ParentId = parentid;
        int complex;
        int.TryParse(TryParse(data, "ComplexLevel"), out complex);
        knowledge.ComplexLevel = complex;
        bool published;
        bool.TryParse(TryParse(data, "Published"), out published);
        knowledge.Published = published;
        knowledge.Code = TryParse(data, "Code");
        bool free;
        // As in GetLessonInfo, Free holds the IsLock value, while Code stays text as in
        // GetChapterInfo.
        bool.TryParse(TryParse(data, "IsLock"), out free);
        knowledge.Free = free;
        bool lastNode;
        bool.TryParse(TryParse(data, "LastNode"), out lastNode);
        knowledge.LastNode = lastNode;
        int id;
        int.TryParse(TryParse(data, "Id"), out id);
        knowledge.Id = id;
        bool isvalid;
        bool.TryParse(TryParse(data, "IsValid"), out isvalid);
        knowledge.IsValid = isvalid;

        return knowledge;

    }

    public static CKnowledgeInfo GetCKnowledgePointInfo(this JsonData data)
    {
        CKnowledgeInfo knowledge = new CKnowledgeInfo();
        if (data == null)
        {
            Debug.Log("no data");
            return knowledge;
        }
        int id;
        int.TryParse(TryParse(data, "Id"), out id);
        knowledge.m_KID = id;
        bool isFocus;
        // This key is spelled isFocus with a lowercase first letter, and key lookup is exact.
        bool.TryParse(TryParse(data, "isFocus"), out isFocus);
        knowledge.m_isFocus = isFocus;
        bool isLock;
        bool.TryParse(TryParse(data, "IsLock"), out isLock);
        knowledge.m_IsLOCK = isLock;
        int complex;
        int.TryParse(TryParse(data, "ComplexLevel"), out complex);
        knowledge.m_isComplexLevel = complex;
        knowledge.m_KName = TryParse(data, "Name");
        return knowledge;

    }
    /// <summary>
    /// 全部订单信息
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static OrderInfo GetAllOrderInfo(this JsonData data)
    {
        OrderInfo orderInfo = new OrderInfo();
        if (data == null)
        {
            Debug.LogError("no order data");
            return orderInfo;
        }


        orderInfo.m_OrderID = TryParse(data, "Id");
        orderInfo.m_OrderDate = TryParse(data, "CreateTime");
        orderInfo.m_PayDate = TryParse(data, "PayTime");
        orderInfo.m_OrderNo = TryParse(data, "OrderNum");
        int eState;
        int.TryParse(TryParse(data, "OrderState"), out eState);
        // Any integer is cast to eOrderState without a range check. A missing OrderState gives the
        // enum value 0, and an unknown number gives an unnamed value.
        orderInfo.m_OderState = (eOrderState)eState;
        orderInfo.m_PayType = TryParse(data, "PayType");
        orderInfo.m_OrderPrice = TryParse(data, "TotalPrice");

        // OrderLists must be present. Each element becomes one OrderBookInfo appended to
        // m_OrderBookList in server order, with BookId parsed to an int and the other fields kept
        // as text.
        int count = data["OrderLists"].Count;
        for (int i = 0; i < count; i++)
        {
            JsonData booksInfo = data["OrderLists"][i];
            OrderBookInfo bookInfo = new OrderBookInfo();
            bookInfo.m_GetegoryName = TryParse(booksInfo, "CategoryName");
            bookInfo.m_BookContent = TryParse(booksInfo, "Name");
            bookInfo.m_BookPrice = TryParse(booksInfo, "Price");
            int.TryParse(TryParse(booksInfo, "BookId"), out bookInfo.m_BookId);
            orderInfo.m_OrderBookList.Add(bookInfo);
        }
        return orderInfo;
    }
    /// <summary>
    /// 全部优惠券信息
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static CardInfo GetAllCardInfo(this JsonData data)
    {
        CardInfo cardInfo = new CardInfo();
        if (data == null)
        {
            Debug.LogError("no order data");
            return cardInfo;
        }
        // Every coupon field, including FaceValue, EndTime and Status, is kept as the server's
        // text with no number or date parsing.
        cardInfo.Id= TryParse(data, "Id");
        cardInfo.m_CardId = TryParse(data, "DiscountsId");
        cardInfo.m_FaceValue = TryParse(data, "FaceValue");
        cardInfo.m_EndTime = TryParse(data, "EndTime");
        cardInfo.m_UseType = TryParse(data, "UseType");
        cardInfo.m_CardName = TryParse(data, "Name");
        cardInfo.m_Status = TryParse(data, "Status");
        cardInfo.m_CardType = TryParse(data, "CardType");
        cardInfo.m_Content =  TryParse(data, "Content");

        return cardInfo;
    }

    /// <summary>
    /// 拥有书本信息
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static CardBookInfo GetHavingBook(this JsonData data)
    {
        CardBookInfo hbookInfo = new CardBookInfo();
        if (data == null)
        {
            Debug.LogError("no order data");
            return hbookInfo;
        }

        // BookId, CategoryId and HavingBook are kept as text here, unlike other readers that parse
        // ids to int.
        hbookInfo.BookId= TryParse(data, "BookId");
        hbookInfo.BookName = TryParse(data, "BookName");
        hbookInfo.CategoryId = TryParse(data, "CategoryId");
        hbookInfo.CategoryName = TryParse(data, "CategoryName");
        hbookInfo.HavingBook = TryParse(data, "HavingBook");
        hbookInfo.Platform = new List<string>();
        // A JSON null Platform leaves the list null instead of empty, so users of Platform must
        // check for null.
        if (data["Platform"]!= null)
        {
            int count = data["Platform"].Count;
            for (int i=0;i< count; i++)
            {
                JsonData platform = data["Platform"][i];
                // A string element is stored as its text; any other element is stored through
                // ToJson.
                hbookInfo.Platform.Add(platform.IsString ? (string)platform : platform.ToJson());

            }

        }
        else
        {
            hbookInfo.Platform = null;

        }

        return hbookInfo;
    }

    /// <summary>
    /// 读取个人账户信息
    /// </summary>
    /// <param name="jsonData"></param>
    /// <returns></returns>
    public static CUserInfo GetUserInfo(this JsonData jsonData)
    {
        // This starts from the object held by CUserInfoManager.instance.m_UserInfo rather than a
        // new one. Null input returns it unchanged, and fields not read below keep their current
        // values.
        CUserInfo data = CUserInfoManager.instance.m_UserInfo;
        if (jsonData == null)
        {
            Debug.Log("no data");
            return data;
        }
        data.StrUserName = TryParse(jsonData,"FullName");
        data.StrUserID = TryParse(jsonData, "Id");
        data.StrPhoneNumber = TryParse(jsonData, "Phone");
        data.StrAddress = TryParse(jsonData, "Address");
        bool isValidatePhone;
        bool.TryParse(TryParse(jsonData, "IsValidatePhone"), out isValidatePhone);
        data.IsValidatePhone = isValidatePhone;
        data.m_strInvitation = TryParse(jsonData, "InviteCode");
        data.m_strMail = TryParse(jsonData, "Email");
        data.StrPicture = TryParse(jsonData, "Picture");
        float freeDays;
        // FreeDays is read as a float, so fractional days survive, and a missing value gives 0.
        float.TryParse(TryParse(jsonData, "FreeDays"), out freeDays);
        data.m_FreeDay = freeDays;
        bool isfree;
        bool.TryParse(TryParse(jsonData, "IsFree"), out isfree);
        data.m_IsFree = isfree;

        int count = jsonData["UsersImages"].Count;
        for (int i=0;i<count;i++)
        {
        }
        
        return data;
    }

    #endregion
}
