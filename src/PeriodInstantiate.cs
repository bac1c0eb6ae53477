/*
 * Spawns objectToInstantiate on a fixed timer, placing each copy at x 3, y 0, and offsetZ beyond
 * the forest's current z.
 */
using UnityEngine;

public class PeriodInstantiate : MonoBehaviour
{
    public Object objectToInstantiate; // Buildings 01
    public float timeBetweenInstantiations = 10.0f;
    public float offsetZ = 20; // When to instantiate regard to the forrest position, lets instantiate always a little bit beyond
    
    /// <summary>
    /// Restores the default interval and offset when the component is reset in the editor.
    /// </summary>
    void Reset()
    {
        timeBetweenInstantiations = 10.0f;
        offsetZ = 20;
    }
    
    void Start()
    {
        // The first spawn waits one full interval; with 10 seconds, copies appear at 10, 20, 30
        // seconds and so on.
        InvokeRepeating("ProgrammedInstantiation",
                            timeBetweenInstantiations,
                            timeBetweenInstantiations);
    }
    
    void ProgrammedInstantiation()
    {
        Instantiate(objectToInstantiate,
                        new Vector3(3,
                                    0,
                                    SceneAssembler.GetInstance().GetForrestTransform().position.z + offsetZ),
                                    Quaternion.identity);
    }
}
