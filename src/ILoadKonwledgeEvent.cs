/*
 * The listeners of one loading knowledge point: asset progress, crash and exit.
 */
using System;

public interface ILoadKonwledgeEvent
{
    ILoadKonwledgeEvent AddLoadAssetProgress(Action<float> callback);
    ILoadKonwledgeEvent RemoveLoadAssetProgress(Action<float> callback);
    ILoadKonwledgeEvent AddCrashListener(Action callback);
    ILoadKonwledgeEvent RemoveCrashListener(Action callback);
    ILoadKonwledgeEvent AddExitListener(Action callback);
    ILoadKonwledgeEvent RemoveExitListener(Action callback);
}
