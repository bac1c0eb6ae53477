/*
 * Row component that stores the data item its widget was filled from, so the row can be refilled
 * later.
 */
using UnityEngine;

public class WidgetWrapper<T> : MonoBehaviour
{
    T data;

    public virtual void SetData(T data)
    {
        this.data = data;
    }

    public virtual T GetData()
    {
        return data;
    }
}
