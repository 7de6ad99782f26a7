using UnityEngine;

/*
 * @Date: 2017-12-29 17:09:10
 * @Desc: 器 - 大理石瓶塞
 */

public class CKChemistryMarbleBottleItem : CKChemistryClickItem3
{

}
