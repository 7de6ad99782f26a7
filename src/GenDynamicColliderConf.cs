/*
 * Turns child transforms into LitJson arrays of collider placement, logging the result and
 * returning it. Gen writes one entry per child: the collider's type name, followed by position,
 * rotation and scale triples. GenOnlyColliderInfo writes only the three triples, for the first
 * collider found. isWorld_ chooses world or local position and rotation in both methods. Each
 * number is rounded to three decimals by formatting it with "F3" and parsing it back, so 1.23456
 * is stored as 1.235.
 */
using UnityEngine;
using LitJson;

public class GenDynamicColliderConf : MonoBehaviour
{
    public bool isWorld_;

    public JsonData Gen()
    {
        JsonData conf = new JsonData();
        for (int i = 0, cnt = this.transform.childCount; i < cnt; ++i)
        {
            JsonData obj = new JsonData();
            var child = this.transform.GetChild(i);
            // Every child must carry a Collider; for BoxCollider the full name
            // "UnityEngine.BoxCollider" split on '.' gives "BoxCollider".
            var typeStr = child.GetComponent<Collider>().GetType().ToString().Split('.')[1];
            Debug.LogError("type - " + typeStr);
            obj.Add(typeStr);

            // arr1 groups the three triples in a fixed order (position, rotation, scale), and
            // readers depend on that order.
            JsonData arr1 = new JsonData();

            JsonData arr2 = null;
            JsonData arr3 = null;
            JsonData arr4 = null;
            if (isWorld_)
            {
                arr2 = new JsonData();
                arr2.Add(double.Parse(child.position.x.ToString("F3")));
                arr2.Add(double.Parse(child.position.y.ToString("F3")));
                arr2.Add(double.Parse(child.position.z.ToString("F3")));

                arr3 = new JsonData();
                arr3.Add(double.Parse(child.eulerAngles.x.ToString("F3")));
                arr3.Add(double.Parse(child.eulerAngles.y.ToString("F3")));
                arr3.Add(double.Parse(child.eulerAngles.z.ToString("F3")));
                
                // Scale is taken from localScale in both branches, so world mode still records the
                // child's own scale.
                arr4 = new JsonData();
                arr4.Add(double.Parse(child.localScale.x.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.y.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.z.ToString("F3")));
            }
            else
            {
                arr2 = new JsonData();
                arr2.Add(double.Parse(child.localPosition.x.ToString("F3")));
                arr2.Add(double.Parse(child.localPosition.y.ToString("F3")));
                arr2.Add(double.Parse(child.localPosition.z.ToString("F3")));

                arr3 = new JsonData();
                arr3.Add(double.Parse(child.localEulerAngles.x.ToString("F3")));
                arr3.Add(double.Parse(child.localEulerAngles.y.ToString("F3")));
                arr3.Add(double.Parse(child.localEulerAngles.z.ToString("F3")));

                arr4 = new JsonData();
                arr4.Add(double.Parse(child.localScale.x.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.y.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.z.ToString("F3")));
            }
            arr1.Add(arr2);
            arr1.Add(arr3);
            arr1.Add(arr4);

            obj.Add(arr1);
            // Each entry has the shape [typeName, [[px,py,pz],[rx,ry,rz],[sx,sy,sz]]].
            conf.Add(obj);
        }

        Debug.LogError(conf.ToJson());

        return conf;
    }

    public JsonData GenOnlyColliderInfo()
    {
        JsonData conf = new JsonData();
        
        var child = this.transform;
        // GetComponentInChildren also checks this object itself before its descendants, so the
        // transform used may be the root's own.
        child = GetComponentInChildren<Collider>().transform;

        JsonData arr2 = null;
            JsonData arr3 = null;
            JsonData arr4 = null;
            if (isWorld_)
            {
                arr2 = new JsonData();
                arr2.Add(double.Parse(child.position.x.ToString("F3")));
                arr2.Add(double.Parse(child.position.y.ToString("F3")));
                arr2.Add(double.Parse(child.position.z.ToString("F3")));

                arr3 = new JsonData();
                arr3.Add(double.Parse(child.eulerAngles.x.ToString("F3")));
                arr3.Add(double.Parse(child.eulerAngles.y.ToString("F3")));
                arr3.Add(double.Parse(child.eulerAngles.z.ToString("F3")));
                
                arr4 = new JsonData();
                arr4.Add(double.Parse(child.localScale.x.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.y.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.z.ToString("F3")));
            }
            else
            {
                arr2 = new JsonData();
                arr2.Add(double.Parse(child.localPosition.x.ToString("F3")));
                arr2.Add(double.Parse(child.localPosition.y.ToString("F3")));
                arr2.Add(double.Parse(child.localPosition.z.ToString("F3")));

                arr3 = new JsonData();
                arr3.Add(double.Parse(child.localEulerAngles.x.ToString("F3")));
                arr3.Add(double.Parse(child.localEulerAngles.y.ToString("F3")));
                arr3.Add(double.Parse(child.localEulerAngles.z.ToString("F3")));

                arr4 = new JsonData();
                arr4.Add(double.Parse(child.localScale.x.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.y.ToString("F3")));
                arr4.Add(double.Parse(child.localScale.z.ToString("F3")));
            }
            // The output is a flat [[pos],[rot],[scale]] with no type name, unlike the per-child
            // entries of Gen.
            conf.Add(arr2);
            conf.Add(arr3);
            conf.Add(arr4);

        Debug.LogError(conf.ToJson());

        return conf;
    }
}
