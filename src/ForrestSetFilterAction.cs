/*
 * Base for actions run on a set; GetSet returns the instantiated set of this object's
 * ForrestSetFilter, or null.
 */
using UnityEngine;

public abstract class ForrestSetFilterAction : MonoBehaviour
{
    public abstract void Action(int index);

    public ForrestSetFilter GetSet()
    {
        ForrestSetFilter myself = GetComponent<ForrestSetFilter>();

        if (myself != null && myself.instantiated != null)
        {
            return myself.instantiated;
        }

        return null;
    }
}
