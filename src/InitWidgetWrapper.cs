/*
 * Abstract component that fills one instantiated row widget from its data item.
 */
using UnityEngine;

public abstract class InitWidgetWrapper<T> : MonoBehaviour
{
    public abstract void InitWidget(GameObject widget, T data);
   
}
