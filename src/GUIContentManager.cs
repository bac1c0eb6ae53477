/*
 * At start, clones the guiContent prefab and attaches the copy under father, disabling itself when
 * there is no prefab or the clone fails.
 */
using UnityEngine;

public class GUIContentManager : MonoBehaviour {
	
	public Transform guiContent;
	public Transform father;
	
	private Transform content;
	
	void Start () {
		
		if (guiContent == null) {
			Debug.Log("Content Manager not assigned to any GUI Content. Disabled.");
			enabled = false;
		}
		else{
			content = Instantiate(guiContent) as Transform;
			
			if (father == null) {
				Debug.Log ("Content Manager doesn't have a father defined.");
			}else if (content != null){
				content.parent = father;
				// Setting parent keeps the world scale, so the local scale is reset to one to
				// match father.
				content.localScale = new Vector3(1f,1f,1f);
			}else{
				Debug.LogError ("Failed instantiating content. Disabled.");
				enabled = false;
			}
		}
	}
}
