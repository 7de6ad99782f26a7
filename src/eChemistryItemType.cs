/*
 * The kinds of item in the chemistry lab. An item's ItemType names it in a step's ChemistryState list
 * (the items of that kind are activated together), in a drag item's TriggerItemList (the kind it must
 * be dropped on) and in the close-state event 6023 (the click item of that kind closes its lid).
 * None marks "no item". The kinds follow the lab's item classes (器 - 烧杯, 弹性夹, ...) and the lid
 * states the click items name in their comments.
 */
public enum eChemistryItemType
{
    None = 0,
    Beaker,
    Clip,
    ConbiteOne,
    ConbiteTwo,
    ConbiteThree,
    DoubleRubber,
    Flask,
    Foreps,
    Glass,
    HclBottle,
    HclHat,
    LongFunnel,
    LongGlass,
    MarbleBottle,
    Rubber,
    ShortGlass,
    AlcoholLamp,
    MatchBox,
    Wood,
    ChemicalReagent1,
    ChemicalReagent1_Close,
    ChemicalReagent2,
    ChemicalReagent2_Close,
    BigPipette,
    BigPipette_Close,
}
