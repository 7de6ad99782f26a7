/*
 * A knowledge point loader: LuaManager loads a point from its JSON under a root object.
 */
using LitJson;
using UnityEngine;

public interface IKonwledge
{
    ILoadKonwledgeEvent LoadKonwledge(JsonData jsonData, GameObject rootGo);
}
