using UnityEngine;

/*
 * @Date: 2017-12-29 16:08:00
 * @Desc: 器 - 锥形瓶
 */

public class CKChemistryFlaskItem : CKChemistryBaseItem
{
   
}
