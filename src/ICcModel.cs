/*
 * A camera control module run by CameraControl: sorted by UpdataOrder, DoReset at startup, then
 * DoUpdata and DoFinish every LateUpdate while enabled.
 */
public interface ICcModel
{
    int UpdataOrder();
    void DoUpdata();
    void DoFinish();
    void DoReset();
}
