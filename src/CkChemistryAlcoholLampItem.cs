using UnityEngine;

/*
 * @Date: 2018-01-02 20:38:00
 * @Desc: 器 - 酒精灯
 */

public class CkChemistryAlcoholLampItem : CKChemistryClickItem3
{
}
