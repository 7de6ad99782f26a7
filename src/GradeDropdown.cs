/*
 * Fills a UI dropdown with six fixed grade labels and records the label the user picks in
 * strGrade, calling back the action given to Init after each pick.
 */
using System.Collections.Generic;
using UnityEngine;


public class GradeDropdown:MonoBehaviour {

    public UnityEngine.UI.Dropdown dropdown;
    List<string> inside;
    public string strGrade;
    // Use this for initialization
    public GradeDropdown() {
        inside = new List<string> { "七年级","八年级","九年级","高一","高二","高三" };
        strGrade = string.Empty;
    } 
	void Start () {
        // AddOptions appends after any options already on the dropdown.
        dropdown.AddOptions(inside);
    }
    /// <summary>
    /// Each call adds one more listener; strGrade stays empty until the user changes the selection,
    /// since setting up does not fire onValueChanged.
    /// </summary>
    public void Init(System.Action action) {
        dropdown.onValueChanged.AddListener((int value) => {
            strGrade = dropdown.options[value].text;//可以得到当前值
            Debug.Log("is  select" + action + "  " + strGrade);
            action?.Invoke();

        });
    }
}
