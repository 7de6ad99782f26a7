/*
 * Event ids of EventMgr that CGameManager listens for and raises. Where a raiser passes the id as a
 * number, the name has that number so that the two meet: StartLoading raises 202 and 303,
 * UserPanel 203 and 304, StartLoading 3001, CKnowledgeABManager 3002 and 3012, LeftNavWidget 3003
 * (leaving the knowledge point for the book's contents), PhysicsKnowledgeManager 3006 (the count of
 * models it is about to load). The others have numbers of their own.
 */
public class EventDefine
{
    //启动准备完成<bool 是否登录>
    public const int StartPrepareFinish = 202;
    //回到登录<int 0登录,1注册>
    public const int Event_APPGotoLogin = 203;
    //开始/结束在线计时
    public const int APP_StartOnline = 303;
    public const int APP_EndOnline = 304;
    //打开知识点<int 知识点ID>
    public const int Event_OpenKnowledgePointWindow = 3001;
    //知识点加载进度<int 0开始,1完成>
    public const int Event_LoadingKnowledgePoint = 3002;
    //退出知识点
    public const int Event_ExitKnowledgePointWindow = 3003;
    //知识点资源总数<int>
    public const int Event_Knowledge_InitSingleProgress = 3006;
    //知识点资源加载完一个
    public const int Event_Knowledge_ChangeSingleProgress = 3007;
    //知识点加载失败
    public const int Event_Knowledge_LoadError = 3008;
    //加载界面进度<float>
    public const int Min_LoadingKnowledgePoint = 3009;
    public const int Event_Max_LoadingKnowledgePoint = 3010;
    //回到首页
    public const int GotoHomePanel = 3011;
    //知识点资源加载超时
    public const int Event_Knowledge_GotoTimeout = 3012;
    //模型拖到目标上(CKModelDrag 发出, 参数为模型id; CKModelTartgetSquare 监听)
    public const int CKDragSuccess = 3020;
    //杠杆两边钩码改变(PhyUIDrag、LeverValueManager 以6005发出; TDRotation 监听,按力矩转动杠杆)
    public const int Equilibrium = 6005;
    //杠杆转动(TDRotation 发出; PhyUISlot 以6006监听,挂点随杠杆转动)
    public const int ObserverTableFinish = 6006;
    //支付宝/微信支付结果<string 结果码,"9000"成功>(旧总线)
    public const int AliPayASOnResponse = 7201;
    //订单详情返回(旧总线,同eEventsInMyInfoCenter.EVENT_CLICK_ORDER);订单详情中购买(同eEventsInServer.EVENT_CLICK_WINDOW_ORDER)
    public const int MyOrderPanelBackClicked = 7101;
    public const int OrderPruchaseClick = 7111;
}
