/*
 * Keeps a rigidbody at a fixed offset from the player: Start places it, and FixedUpdate moves it
 * each physics step with MovePosition. LaunchEvent raises a static event for any subscribers.
 */
using UnityEngine;

public class ShrimpNetTrigger : MonoBehaviour
{
	public delegate void RefreshTargetTransform();

	public static event RefreshTargetTransform refreshTargetTransformEvent;

	public float offsetY;
	public float offsetZ;

	private Vector3 offset;

	private Transform forrestTransfom;
	private Rigidbody myRigidbody;

	void Start()
	{
		forrestTransfom = SceneAssembler.GetInstance().GetForrestTransform();
		if (forrestTransfom == null)
		{
			Debug.LogError(name + ", ShrimpNetTrigger component: forrestTransfom is null.");
			enabled = false;
		}

		myRigidbody = rigidbody;
		if (myRigidbody == null)
		{
			Debug.LogError(name + ", ShrimpNetTrigger component: rigidbody is null.");
			enabled = false;
		}

		// The offset has no X part, so the rigidbody shares the player's X.
		offset = new Vector3(0, offsetY, offsetZ);
            
		myRigidbody.position = forrestTransfom.position + offset;
    }

    void FixedUpdate()
    {
        myRigidbody.MovePosition(forrestTransfom.position + offset);
    }

    public void LaunchEvent()
    {
        // Raising an event with no subscribers would throw, so the null check is needed.
        if (refreshTargetTransformEvent != null)
        {
            refreshTargetTransformEvent();
        }
    }
}
