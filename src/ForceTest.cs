/*
 * Pulls m_Transform toward this object with a growing step. On contact within 0.1 units, or on a
 * mouse click, it pushes this object's Rigidbody once along the line from m_Transform's starting
 * point to this object.
 */
using UnityEngine;
//该脚本挂在Rigidbody身上
public class ForceTest : MonoBehaviour
{
    Transform myTransform;
    Rigidbody myRigidbody;

    public Transform m_Transform;

    bool isFinishImpact;

    float moveSpeed;

    Vector3 currentPos;

    // Use this for initialization
    void Start()
    {
        myTransform = gameObject.GetComponent<Transform>();
        myRigidbody = gameObject.GetComponent<Rigidbody>();

        currentPos = m_Transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isFinishImpact)
        {
            // moveSpeed is the step per frame, not per second: after 60 frames of 1/60 s it is
            // about 1 unit per frame.
            moveSpeed += Time.deltaTime;  //Time.deltaTime会根据每一帧变化 加上自己的速度 一帧更比一帧快

            m_Transform.position = Vector3.MoveTowards(m_Transform.position, myTransform.position, moveSpeed);


            if (Input.GetMouseButtonDown(0) || Vector3.Distance(m_Transform.position, myTransform.position) <= 0.1f)
            {
                Debug.LogError("m_Transform.position - myTransform.position" +(myTransform.position - currentPos));

                // The impulse's size equals that starting distance; isFinishImpact then stops all
                // further updates.
                myRigidbody.AddForce(myTransform.position - currentPos, ForceMode.Impulse);
                isFinishImpact = true;
                Debug.LogError("啦啦啦啦");
            }
        }
    }
}
