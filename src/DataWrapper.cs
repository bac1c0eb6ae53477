/*
 * Abstract component that supplies the data items a composed list turns into rows.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class DataWrapper<T> : MonoBehaviour
{
    public abstract List<T> GetData();
}
