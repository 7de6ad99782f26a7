/*
 * The query conditions of the newer book list (PostMgr.GetQueryBook posts them as a JSON body to
 * Book/GetBookList): grade, subject and semester (0 for all) and the page.
 */
public class PostSizerBookData
{
    public int GradeId;
    public int CategoryId;
    public int SemesterId;
    public int pageIndex;
    public int pageSize;
}
