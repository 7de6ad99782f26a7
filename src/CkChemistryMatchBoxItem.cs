using UnityEngine;

/*
 * @Date: 2017-12-28 11:10:06
 * @Desc: 器 - 火柴盒
 */

public class CkChemistryMatchBoxItem : CKChemistryClickItem1
{
}
