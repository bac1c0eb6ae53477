/*
 * Base for timed power-ups that can be ended early through UnplannedRemoveItem.
 */
using UnityEngine;

public abstract class RemovablePowerUp : MonoBehaviour
{
    public bool invulnerable = false;

    public abstract void OnEnable();
    public abstract void UnplannedRemoveItem();
}
