/*
 * Static lookups for components and GameObjects below or above a given object. The generic Find
 * overloads search the parent and its whole hierarchy, and return the first match by exact name,
 * or the first of the type when the name is null. FindGameObject and FindInChild look only at
 * direct children. FindInParent walks up through the ancestors, starting at the direct parent,
 * until one carries the component.
 */
using UnityEngine;

public class ObjectFinder
{
    public static T Find<T>(GameObject parent, string name) where T : MonoBehaviour
    {
        // Inactive objects are included by default.
        return Find<T>(parent, name, true);
    }
    
    public static T Find<T>(GameObject parent, string name, bool includeInactive) where T : MonoBehaviour
    {
        T result = null;

        T[] components = parent.GetComponentsInChildren<T>(includeInactive);
        
        foreach (T component in components)
        {
            // A null name matches the first component found, and no match leaves the result null.
            if (name == null || component.name.Equals(name))
            {
                result = component;
                break;
            }
        }
        
        return result;
    }

    public static GameObject FindGameObject(GameObject parent, string name, bool includeInactive)
    {
        GameObject result = null;

        if(parent != null)
        {
        // The parent itself is returned when its name starts with the given name and ends in
        // (Clone); for example, Crate(Clone) matches Crate. This check runs before any child is
        // examined.
        if(name != null && parent.name.StartsWith(name) && parent.name.EndsWith("(Clone)"))
        {
                result = parent;
            }
            else
            {
                // Only direct children are compared, by exact name, and a null name returns the
                // first child.
                foreach(Transform child in parent.transform)
                {
                    if(name == null || child.name.Equals(name))
                    {
                    	result = child.gameObject;
                    	break;
                    }
                }
            }
        }
        
        return result;
    }
    
    public static T[] Find<T>(GameObject parent) where T : MonoBehaviour
    {
        T[] components = parent.GetComponentsInChildren<T>(true);
        return components;
    }

    public static GameObject FindInChild(string childName, GameObject parent)
    {
        GameObject childToReturn = null;

        foreach (Transform t in parent.transform)
        {
            if(t.name.Equals(childName))
            {
                childToReturn = t.gameObject;
                break;
            }
        }

        return childToReturn;
    }

    public static T FindInParent<T>(GameObject child) where T : MonoBehaviour
    {
        Transform parentTransform = child.transform.parent;
        T foundComponent = null;

        if (parentTransform != null)
        {
            foundComponent = parentTransform.GetComponent<T>();

            if (foundComponent == null)
            {
                // The search climbs one level per call through the Transform overload; reaching a
                // root without the component returns null.
                foundComponent = FindInParent<T>(parentTransform);
            }
        }

        return foundComponent;
    }
    
    public static T FindInParent<T>(Transform child) where T : MonoBehaviour
    {
        Transform parentTransform = child.parent;
        T foundComponent = null;

        if (parentTransform != null)
        {
            foundComponent = parentTransform.GetComponent<T>();

            if (foundComponent == null)
            {
                foundComponent = FindInParent<T>(parentTransform);
            }
        }

        return foundComponent;
    }
}
