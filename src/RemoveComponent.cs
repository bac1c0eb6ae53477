using UnityEngine;

public class RemoveComponent : MonoBehaviour
{
    public float timeToDestroy = 1.0f;
    public Component script;

    void Reset()
    {
        timeToDestroy = 1.0f;
    }

    // Use this for initialization
    void Start()
    {
        // Remove the script, it is not needed anymore
        if(script != null)
        {
            // The target is destroyed after the delay by the engine, so the timer survives this
            // component being removed right away.
            Object.Destroy(script, timeToDestroy);
        }

        // Remove this script
        Object.Destroy(this);
    }
}
