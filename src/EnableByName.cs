/*
 * Activates each child of parent named _name and deactivates the rest. Returns the index of the
 * first match, or the child count if none match; children A, B, C with _name "B" give 1.
 */
using UnityEngine;

public class EnableByName {
	
	public static int EnableByNameAndDisable(GameObject parent, string _name){
		int toReturn = 0;
		
		bool found = false;
		foreach(Transform child in parent.transform){
			if(child.name.Equals(_name)){
				child.gameObject.SetActive(true);
				found = true;
			}else{
				child.gameObject.SetActive(false);
			}
			
			if(!found){
				toReturn++;
			}
		}
		
		return toReturn;
	}
}
