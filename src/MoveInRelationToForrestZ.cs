/*
 * Each frame, keeps this object's z at the forest transform's z plus offsetZ, while x and y stay
 * at their Start values.
 */
using UnityEngine;

public class MoveInRelationToForrestZ : MonoBehaviour
{
    public float offsetZ = 0;
    
    Transform myTransform;
    
    Transform forrestTransfom;
    
    Vector3 newPosition;
    
    void Awake()
    {
        myTransform = transform;
    }
    
    void Start ()
    {
        // x and y are captured once here, so later moves on those axes are overwritten on the next
        // Update.
        newPosition = myTransform.position;
        forrestTransfom = SceneAssembler.GetInstance().GetForrestTransform();
    }
    
    void Update () {
    
        newPosition.z = forrestTransfom.position.z + offsetZ;
        myTransform.position = newPosition;
    }
}
