/*
 * On start, clones the assigned widget prefab at this object's position, parents the clone under
 * this object, then points every UIAnchor and UIStretch inside it at the camera of the UICamera
 * found under this object's NGUI root. The clone then lays itself out against that camera. When no
 * prefab is assigned it only logs an error.
 */
using UnityEngine;

public class AddWidgetIntoInterface : MonoBehaviour {

    public UIWidget widgetToAdd;

	void Start () 
	{
		if(this.widgetToAdd != null) 
		{
			UIWidget widgetToAddInstatiated = (UIWidget)Instantiate(
			                                                   widgetToAdd, 
			                                                   transform.position, 
			                                                   Quaternion.identity);
			
			// Setting Transform.parent keeps the clone's world position, so it stays where it was
			// instantiated.
			widgetToAddInstatiated.transform.parent = this.gameObject.transform;
			
			InitCamera(widgetToAddInstatiated);
		} 
		else
		{
			Debug.LogError("There is no widget to Add");
		}
	}
	
	public void InitCamera(UIWidget widgetToAddInstatiated) 
	{
//      if menu exists & widget isn't on the menu --> all anchor and stretch transform UI Camera must be Menu's Camera
		GameObject menu = NGUITools.GetRoot(this.gameObject);
		
		// Uses the camera on the first UICamera found under the root.
		Camera camera = ObjectFinder.Find<UICamera>(menu)[0].GetComponent<Camera>();
		
		if(camera != null)
		{
			UIAnchor[] anchors = widgetToAddInstatiated.GetComponentsInChildren<UIAnchor>();
			
			if(anchors != null)
			{
				foreach(UIAnchor anchor in anchors)
				{
					anchor.uiCamera = camera;
				}
			}
			
			UIStretch[] stretchs = widgetToAddInstatiated.GetComponentsInChildren<UIStretch>();
			
			if(stretchs != null)
			{
				foreach(UIStretch stretch in stretchs)
				{
					stretch.uiCamera = camera;
				}
			}
		}
		else
		{
			Debug.Log("menuCamera is null!!");
		}
	}
}
