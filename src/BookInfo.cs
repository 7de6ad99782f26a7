/*
 * Holds one book's fields as the server gives them. Every string field starts as an empty string
 * rather than null. Chapter and BookImages keep raw JsonData and start null. Dates, quantities and
 * ids are kept as text; price, the flags and IsValid are plain values.
 */
using LitJson;

// A book as the server describes it (CStringExt.GetBookInfo).
public class BookInfo
{
    public int Id;
    public string Name = string.Empty;
    public int CategoryId;
    public string CategoryName = string.Empty;
    public string ShortDescription = string.Empty;
    public string FullDescription = string.Empty;
    public string MetaKeywords = string.Empty;
    public string BuyExpirationDays = string.Empty;
    public string OrderMinimumQuantity = string.Empty;
    public string OrderMaximumQuantity = string.Empty;
    public bool DisableBuyButton;
    public float Price;
    public float OldPrice;
    public string DiscountsStartDateTime = string.Empty;
    public string DiscountsEndDateTime = string.Empty;
    public string Sort = string.Empty;
    public bool Published;
    public string Discounts = string.Empty;
    public string GradeId = string.Empty;
    public string SemesterId = string.Empty;
    public string Semester = string.Empty;
    public JsonData Chapter;
    public JsonData BookImages;
    public bool IsValid;
}
