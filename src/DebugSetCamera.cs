/*
 * Debug panel for posing the model camera taken from CKSpecialChemistryManager. Buttons nudge its
 * position or Euler angles by fixed steps, and the select button jumps to a stored feature-camera
 * pose. Update mirrors the current values into text fields while the panel is shown. Awake wires
 * every listener and Start hides the panel objects, matching the initial m_IsShow of false, so the
 * first toggle shows them.
 */
using System;
using DG.Tweening;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class DebugSetCamera : MonoBehaviour {
    public float m_MoveDelta = 0.01f;
    public float m_RotDelta = 1f;
    public Button m_ShowUI;
    public Button m_SelectBtn;
    public GameObject[] gos;
    public Text[] m_Pos;
    public Text[] m_Rot;

    public InputField interId;
    public InputField cameraId;

    public Button[] m_PosAdd;
    public Button[] m_PosReduse;

    public Button[] m_RotAdd;
    public Button[] m_RotReduse;

    private bool m_IsShow;

    private Transform m_ModelCameraTrans;
    private Camera m_ModelCamera;

    /// <summary>
    /// Needs the manager's ModelCamera to exist before this Awake, since its transform is cached
    /// here and used by every button.
    /// </summary>
    private void Awake()
    {
        m_ModelCamera = CKSpecialChemistryManager.GetInst().ModelCamera;

        // The true argument includes inactive children, so hidden panel texts are coloured red
        // too.
        Text[] ts = gameObject.GetComponentsInChildren<Text>(true);
        foreach(Text t in ts)
        {
            t.color = Color.red;
        }

        m_ModelCameraTrans = m_ModelCamera.transform;
        m_ShowUI.onClick.AddListener(() =>
        {
            m_IsShow = !m_IsShow;
            for(int i = 0; i < gos.Length; i++)
            {
                gos[i].SetActive(m_IsShow);
            }
        });
        // int.Parse throws on text that is not an integer, so both fields must hold numbers when
        // the button is pressed.
        m_SelectBtn.onClick.AddListener(() =>
        {
            GetFeatureCameraInfo(int.Parse(interId.text), int.Parse(cameraId.text));
        });
        // For x and z, the add buttons subtract m_MoveDelta and the reduce buttons add it. For y
        // the signs follow the names. Each array needs three entries, indexed by axis.
        m_PosAdd[0].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.x -= m_MoveDelta;
            m_ModelCameraTrans.position = pos;  
        });
        m_PosAdd[1].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.y += m_MoveDelta;
            m_ModelCameraTrans.position = pos;
        });
        m_PosAdd[2].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.z -= m_MoveDelta;
            m_ModelCameraTrans.position = pos;
        });
        m_PosReduse[0].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.x += m_MoveDelta;
            m_ModelCameraTrans.position = pos;
        });
        m_PosReduse[1].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.y -= m_MoveDelta;
            m_ModelCameraTrans.position = pos;
        });
        m_PosReduse[2].onClick.AddListener(() =>
        {
            Vector3 pos = m_ModelCameraTrans.position;
            pos.z += m_MoveDelta;
            m_ModelCameraTrans.position = pos;
        });

        // Rotation is a read-modify-write on eulerAngles. Reading returns angles normalised to
        // 0–360, so x = 0 reduced by 1 is written as -1 and read back as 359.
        m_RotAdd[0].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.x += m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });
        m_RotAdd[1].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.y += m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });
        m_RotAdd[2].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.z += m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });

        m_RotReduse[0].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.x -= m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });
        m_RotReduse[1].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.y -= m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });
        m_RotReduse[2].onClick.AddListener(() =>
        {
            Vector3 rot = m_ModelCameraTrans.eulerAngles;
            rot.z -= m_RotDelta;
            m_ModelCameraTrans.eulerAngles = rot;
        });



        // Both fields start at "0", so pressing select without editing asks for interactor 0,
        // camera 0.
        interId.text = "0";
        cameraId.text = "0";
    }

    private void Start()
    {      
        for(int i = 0; i < gos.Length; i++)
        {
            gos[i].SetActive(false);
        }
    }

    /// <summary>
    /// A null result leaves the camera untouched. Otherwise the stored position and Euler rotation
    /// are applied and the field of view is forced to 20.
    /// </summary>
    private void GetFeatureCameraInfo(int interatorId,int cameraId)
    {
        CKSpecialChemistryFeatureCameraInfo cameraInfo = CKSpecialChemistryManager.GetInst().GetFeatureCameraInfo(interatorId ,cameraId);
        if (cameraInfo != null)
        {
            m_ModelCameraTrans.position = cameraInfo.m_cameraPos;
            m_ModelCameraTrans.rotation = Quaternion.Euler(cameraInfo.m_cameraRot);
            m_ModelCamera.fieldOfView = 20;
        }
    }

    /// <summary>
    /// Texts refresh every frame only while shown. m_Pos and m_Rot each need three entries for x, y
    /// and z.
    /// </summary>
    private void Update()
    {
        if (!m_IsShow)
            return;

        m_Pos[0].text = m_ModelCameraTrans.position.x.ToString();
        m_Pos[1].text = m_ModelCameraTrans.position.y.ToString();
        m_Pos[2].text = m_ModelCameraTrans.position.z.ToString();

        m_Rot[0].text = m_ModelCameraTrans.eulerAngles.x.ToString();
        m_Rot[1].text = m_ModelCameraTrans.eulerAngles.y.ToString();
        m_Rot[2].text = m_ModelCameraTrans.eulerAngles.z.ToString();
    }
}
