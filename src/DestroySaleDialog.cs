/*
 * Asks GUIManager to destroy the sale dialog each time this object is enabled.
 */
using UnityEngine;

public class DestroySaleDialog : MonoBehaviour
{
    public void OnEnable()
    {
        GUIManager.GetInstance().DestroySaleDialog();
    }
}
