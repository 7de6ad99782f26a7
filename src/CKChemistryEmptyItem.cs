using UnityEngine;

/*
 * @Date: 2017-12-28 17:36:20
 * @Desc: 器 - 空放置物 
 */

public class CKChemistryEmptyItem : MonoBehaviour {

    public eChemistryItemType ItemType;
}
