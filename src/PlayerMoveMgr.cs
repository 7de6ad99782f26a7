using UnityEngine;

public class PlayerMoveMgr : MonoBehaviour
{
    public GameObject m_Player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * 10, 0, Input.GetAxis("Vertical") * Time.deltaTime * 10);


        float rotationY = this.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * 10.0f;

        //先测试乌龟
        this.transform.rotation = Quaternion.Euler(new Vector3(0, rotationY, 0));
    }
}
