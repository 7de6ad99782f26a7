/*
 * Opens and closes the district picker and, on OK, copies the current choice into a text field.
 * The OK handler reads the middle row (child index 3) of the province, city and area lists, which
 * is the row each column treats as selected. The first empty one shows a tip and stops the
 * handler. When all three are set, the field shows them joined by single spaces, the placeholder
 * is hidden and the picker closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistrictShowHidden : MonoBehaviour
{
    public Button Down;
    public Button Hideen;
    public Button OK;
    public GameObject DistrictView;
    public Text District;
    public GameObject Placeholder;
    public Transform Province;
    public Transform City;
    public Transform Aera;




    private void Awake()
    {
        Down.onClick.AddListener(delegate ()
        {
            DistrictView.SetActive(true);
        });
        Hideen.onClick.AddListener(delegate ()
        {
            DistrictView.SetActive(false);
        });

        OK.onClick.AddListener(delegate ()
        {
            string strProvince = Province.GetChild(3).GetComponent<Text>().text;
            if (strProvince == "" || strProvince == null)
            {
                MonoSingleton<CommonTips>.GetInst().ShowTips("请选择省份");
                return;
            }
            string strCity = City.GetChild(3).GetComponent<Text>().text;
            if (strCity == null || strCity == "")
            {
                MonoSingleton<CommonTips>.GetInst().ShowTips("请选择城市");
                return;
            }
            string strAera = Aera.GetChild(3).GetComponent<Text>().text;
            if (strAera == "" || strAera == null)
            {
                MonoSingleton<CommonTips>.GetInst().ShowTips("请选择区域");
                return;
            }
            // The field is shown and set to opaque black so the chosen text replaces the
            // placeholder.
            District.gameObject.SetActive(true);
            Placeholder.SetActive(false);
            District.color = new Color32(0, 0,0,255);
            // Province A, city B and area C become "A B C".
            District.text = strProvince + " " + strCity + " " + strAera;
            DistrictView.SetActive(false);
        });

    }
}
