using UnityEngine;

/// <summary>
/// Base of the components that take touches. It signs up with the camera's ManagerInput while
/// enabled; a subclass with its own OnEnable signs up by calling EnableTouch.
/// </summary>
public class InputGameObject : MonoBehaviour
{
	void OnEnable()
	{
		EnableTouch();
	}

	void OnDisable()
	{
		DisableTouch();
	}

	public virtual void Touch(TouchInput touchInput)
	{
	}

	public void EnableTouch()
	{
		ManagerInput managerInput = SceneAssembler.GetInstance().GetManagerInputScript();
		if (managerInput != null)
			managerInput.addInputGameObject(this);
	}

	public void DisableTouch()
	{
		ManagerInput managerInput = SceneAssembler.GetInstance().GetManagerInputScript();
		if (managerInput != null)
			managerInput.removeInputGameObject(this);
	}
}
