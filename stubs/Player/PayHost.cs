// Stand-in for the Android host's payment SDKs (Alipay, WeChat Pay) behind aliPayV2/wxPayV3: no money moves here, so
// on the next frame the host answers every payment with a result that isn't "9000" (paid), on the bus event
// EventDefine.AliPayASOnResponse that the pay screen listens for.
using System.Threading;
using UnityEngine;

public static class PayHost
{
    public const string NotPaid = "not paid";
    static bool s_Installed;

    public static void Install()
    {
        if (s_Installed)
            return;
        s_Installed = true;
        AndroidHost.OnCall += (method, args) =>
        {
            if (method != "aliPayV2" && method != "wxPayV3")
                return;
            SendOrPostCallback answer = _ => EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<string>(EventDefine.AliPayASOnResponse, NotPaid);
            if (SynchronizationContext.Current != null)
                SynchronizationContext.Current.Post(answer, null);
            else
                answer(null);
        };
    }
}
