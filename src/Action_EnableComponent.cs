/*
 * Enables every component of the named type on the acceptor. The type is resolved by full name
 * from the named assembly, and an unknown type does nothing.
 */
using System.Reflection;
using System;
using UnityEngine;

public class Action_EnableComponent : IResponse
{
    public string nameComponent;
    public string assemblyString = "Assembly-CSharp";
    protected override void ActionImplement(GameObject acceptor)
    {
        Type t = Assembly.Load(assemblyString).GetType(nameComponent);
        if (t == null)
        {
            return;
        }

        Component[] components = acceptor.GetComponents(t);
        foreach (Component component in components)
        {
            // Only Behaviours and Colliders have their enabled flag set; a Renderer, for example,
            // is left as it is.
            if (component is Behaviour)
            {
                var bc = component as Behaviour;
                bc.enabled = true;
            }
            else if (component is Collider)
            {
                var bc = component as Collider;
                bc.enabled = true;
            }
        }
    }
}
