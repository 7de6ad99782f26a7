/*
 * The model operation state of a knowledge point: while closemodel is set, clicks on the model's
 * parts (CKModelMeshLight) are ignored.
 */
public class KModelOperation
{
    private static KModelOperation _instance;
    public static KModelOperation instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new KModelOperation();
            }
            return _instance;
        }
    }

    //关闭模型点击
    public bool closemodel = false;
}
