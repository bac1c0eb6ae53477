/*
 * Keeps this shadow under the first child of the anchorages manager's root, copying its x and z
 * each frame with y fixed at 0.12. Start registers the shadow with SceneAssembler;
 * UpdateRootTransform fetches the anchor again, passing true where Start passes false.
 */
using UnityEngine;

public class ShadowBehaviour : MonoBehaviour 
{
    private Transform myTransform;
    private Transform rootTransform;
	private Vector3 newPos;

	private void Start () 
	{
		myTransform = transform;

        SceneAssembler sceneAssembler = SceneAssembler.GetInstance();
        rootTransform = sceneAssembler.GetAnchoragesManager(false).root.GetChild(0);
        sceneAssembler.SetForrestShadow(gameObject);
	}

	private void Update () 
	{
		newPos = rootTransform.position;
		newPos.y = .12f;
		myTransform.position = newPos;
	}

    public void UpdateRootTransform()
    {
        rootTransform = SceneAssembler.GetInstance().GetAnchoragesManager(true).root.GetChild(0);
    }
}
