/*
 * A model of a knowledge point (on the model's object): its object and animation; OCModel shows or
 * hides it.
 */
using UnityEngine;

public class CKModel : MonoBehaviour
{
    public GameObject ModelGameObject;
    public Animation m_Animation;
    public CKModelInfo ModelInfo;

    /// <summary>
    /// 打开/关闭模型
    /// </summary>
    public void OCModel(bool isOpen)
    {
        ModelGameObject.SetActive(isOpen);
    }
}
