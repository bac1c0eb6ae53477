// Stand-in for NGUI's NGUITools: the hierarchy, camera, sound and collider helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	// The topmost object above go.
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// Cameras here have no culling mask: the one on the layer stands for the one drawing it.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if (cam.gameObject.layer == layer) return cam;
		return null;
	}

	// Played once from the main camera, where the scene is heard.
	public static AudioSource PlaySound(AudioClip clip)
	{
		Camera cam = Camera.main;
		if (clip == null || cam == null) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UpdateWidgetCollider(go);
		return box;
	}

	// Fits the box to the widgets on and under go.
	public static void UpdateWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) return;
		Bounds b = UIWidget.Measure(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}
