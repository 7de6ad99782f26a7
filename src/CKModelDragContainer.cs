/*
 * Runs mouse dragging for a set of models and their target squares. Init picks the scene's model
 * targets that have an entry in the container info, attaches a CKModelDrag to each and spawns a
 * hidden target square per model, then hides the container. OcResponse opens or closes it. Opening
 * resets every model to its default position and scale, re-arms its trigger and shows the squares.
 * While open, Update raycasts on mouse down to choose a model, moves it each held frame along the
 * axes its move type allows, and on release hands control to that model's EndMove.
 */
using System.Collections.Generic;
using UnityEngine;

public class CKModelDragContainer : MonoBehaviour ,IOcInterface
{
    [SerializeField]
    protected CKModelTartgetSquare m_TargetSquarePrefab;

    [SerializeField]
    protected Camera m_Camera;

    private CKModelDragContainerInfo m_info;

    private GameObject m_target;

    private CKModelDrag m_ModelDrag;

    private List<CKModel> allModels = new List<CKModel>();

    private List<CKModelTartgetSquare> allTargetSquare = new List<CKModelTartgetSquare>();

    private bool isDrag;

    private Vector3 currentPos;

    private float m_z = 0f;

    RaycastHit raycastHit;

    Vector3 offset;

    private void Awake()
    {
        // For UnityEngine.Object, ?? checks real null, not Unity's destroyed-object null, so == is used.
        if (m_Camera == null)
        {
            m_Camera = GetComponentInChildren<Camera>();
        }
        // The prefab is only a template for the squares cloned in Init, so it is kept hidden.
        m_TargetSquarePrefab.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }
   
    // Update is called once per frame
    void Update()
    {     
        Ray ray = m_Camera.ScreenPointToRay(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            // Only colliders on the Default layer can start a drag.
            if(Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default")))
            {
                // isDrag is set for any hit, but movement also needs m_target, which stays null
                // when the hit object has no CKModelDrag above it.
                isDrag = true;
                m_target = null;
                m_ModelDrag = null;

                GameObject go = raycastHit.collider.gameObject;

                m_ModelDrag = go.GetComponentInParent<CKModelDrag>();

                if (m_ModelDrag != null)
                {
                    m_target = m_ModelDrag.Target();

                    // Starting world position; the single-axis move types keep the other
                    // coordinate from here for the whole drag.
                    currentPos = m_target.transform.position;

                    m_ModelDrag.StartMove();

                    m_z = 0f;

                    // Offset between the hit object and the cursor's world point at depth m_z, so
                    // the model keeps its grab point instead of jumping to the cursor.
                    offset = go.transform.position - m_Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_z));

                    // Leaves only the square whose id matches the dragged model with an enabled
                    // collider.
                    SetOtherColiderDeActive(m_ModelDrag.GetId);
                }
            }      
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDrag = false;
            // Release is handled before the held-button block, and both references are cleared so
            // a later frame cannot move or end a stale target.
            if (m_target != null && m_ModelDrag != null)
            {
                m_ModelDrag.EndMove();
            }
            m_target = null;
            m_ModelDrag = null;
        }

        if (Input.GetMouseButton(0) && isDrag)
        {
            if (m_target != null)
            {
                if (m_ModelDrag != null)
                {
                    if (raycastHit.collider.gameObject != null)
                    {
                        //拖拽中
                        Vector3 targetPos = m_Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_z)) + offset;

                        // Every case forces z to m_z (0). eX keeps the start y and eY keeps the
                        // start x: with start (2, 5) and cursor point plus offset (7, 1), eX gives
                        // (7, 5, 0) and eY gives (2, 1, 0). Any other move type leaves the model
                        // where it is.
                        switch (m_ModelDrag.MoveType)
                        {
                            case eModelDragMoveType.eXY:
                                m_target.transform.position = new Vector3(targetPos.x, targetPos.y, m_z);
                                break;
                            case eModelDragMoveType.eX:
                                m_target.transform.position = new Vector3(targetPos.x, currentPos.y, m_z);
                                break;
                            case eModelDragMoveType.eY:
                                m_target.transform.position = new Vector3(currentPos.x, targetPos.y, m_z);
                                break;
                        }
                    }
                }
            }
        }
    }

    public void Init(CKModelDragContainerInfo containerInfo)
    {
        m_info = containerInfo;

        List<GameObject> allGameObjectsTarget = CKnowledgeManager.instance.m_KnowledgeModelManager.m_ModelTarget;

        for (int i = 0; i < allGameObjectsTarget.Count; i++)
        {
            CKModel model = allGameObjectsTarget[i].GetComponent<CKModel>();

            // Models with no entry in m_infoDic, keyed by model id, are skipped: they get no drag
            // component and no square.
            if (model != null && m_info.m_infoDic.ContainsKey(model.ModelInfo.m_id))
            {

                // An existing CKModelDrag is kept as is and is not re-initialised.
                if (model.GetComponent<CKModelDrag>() == null)
                {
                    model.gameObject.AddComponent<CKModelDrag>().Init(m_info.m_infoDic[model.ModelInfo.m_id].m_ModelInfo, m_info.m_infoDic[model.ModelInfo.m_id].m_MoveType);
                }

                allModels.Add(model);

                // One square is created per selected model, in the same order as allModels; a
                // clone without a CKModelTartgetSquare component is not tracked.
                CKModelTartgetSquare square = UIHelper.AddUIChild(m_TargetSquarePrefab.gameObject, gameObject).GetComponent<CKModelTartgetSquare>();

                if (square != null)
                {
                    square.Init(m_info.m_infoDic[model.ModelInfo.m_id].m_TargetInfo);
                    square.SetSquareActive(false);
                    allTargetSquare.Add(square);
                }
            }
        }
        gameObject.SetActive(false);
    }

    public void OcResponse(bool isOC)
    {
        OCContainer(isOC);
    }

    private void OCContainer(bool isOC)
    {
        gameObject.SetActive(isOC);
        if (isOC)
        {
            // The knowledge camera manager's camera is switched off while the drag view is open.
            CKnowledgeManager.instance.m_CKCameraManager.SetCameraActive(false);
            ShowModel();
            ShowTargetSquare();
        }
        else
        {
            int count = allModels.Count;
            for (int i = 0; i < count; i++)
            {
                allModels[i].OCModel(false);
            }
        }
    }

    private void ShowModel()
    {
        int count = allModels.Count;
        for (int i = 0; i < count; i++)
        {
            allModels[i].OCModel(true);

            // Position and scale are reset on every open, undoing any drag from a previous
            // session.
            allModels[i].ModelGameObject.transform.localPosition = m_info.m_infoDic[allModels[i].ModelInfo.m_id].m_ModelInfo.m_DefaultPosition;

            allModels[i].ModelGameObject.transform.localScale = m_info.m_infoDic[allModels[i].ModelInfo.m_id].m_ModelInfo.m_DefaultScale;

            if (allModels[i].GetComponent<CKModelDrag>() != null)
            {
                // Re-arms the trigger and clears the overlap flag so each drag starts fresh.
                allModels[i].GetComponent<CKModelDrag>().SetDefualt();
            }
        }
    }

    private void ShowTargetSquare()
    {
        int count = allTargetSquare.Count;

        for (int i = 0; i < count; i++)
        {
            allTargetSquare[i].SetSquareActive(true);
        }
    }

    /// <summary>
    /// 设置所有其他目标投影区无碰撞
    /// </summary>
    /// <param name="id"></param>
    private void SetOtherColiderDeActive(int id)
    {
        for (int i = 0; i < allTargetSquare.Count; i++)
        {
            // The square with the matching id gets its collider enabled and every other square
            // gets it disabled; with no match, all are disabled.
            if (allTargetSquare[i].GetId != id)
            {
                allTargetSquare[i].SetSquareColidderActive(false);
            }
            else
            {
                allTargetSquare[i].SetSquareColidderActive(true);
            }
        }
    }

    private void OnDestroy()
    {
        m_info = null;
        m_target = null;
        m_ModelDrag = null;
        allModels.Clear();
        allTargetSquare.Clear();
    }
}
