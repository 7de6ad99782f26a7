/*
 * Declares the district id and name item used by a ReuseScroller list and the cell type bound to
 * that item, which carries one button.
 */
using System;
using LitJson;
using ReuseScroller;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct UserLocationItem
{
    public string districtId;
    public string districtName;

    public UserLocationItem(string _districtId, string _districtName)
    {
        districtId = _districtId;
        districtName = _districtName;
    }
}
public class UserLocationCell : BaseCell<UserLocationItem>
{
    public Button button;

    public override void UpdateContent(UserLocationItem item)
    {
    }
}
