using UnityEngine;

/*
 * @Date: 2017-12-29 11:32:36
 * @Desc: 器 - 盐酸瓶盖
 */

public class CKChemistryHclHatItem : CKChemistryClickItem2
{
}
