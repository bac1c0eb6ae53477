/*
 * Abstract hook that receives every cached row after a composed list builds or refills them.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class InstantiatedWrapper<T> : MonoBehaviour
{
    public abstract void Instantiated(List<WidgetWrapper<T>> rows);
}
