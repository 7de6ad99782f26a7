using UnityEngine;

/*
 * @Date: 2017-12-29 13:29:53
 * @Desc: 器 - 双孔胶塞
 */

public class CKChemistryDoubleRubberlItem : CKChemistryBaseItem
{
  
}
