/*
 * One coupon course; HavingBook is text, read as owned only when it equals "true", and Platform
 * starts null.
 */
using System.Collections.Generic;

public class CardBookInfo
{
    public string BookId = string.Empty;
    public string BookName = string.Empty;
    public string CategoryId = string.Empty;
    public string CategoryName = string.Empty;
    public string HavingBook = string.Empty;
    public List<string> Platform;
}
