/*
 * Drives a set's Animator and a list of objects by action index: -1 hides the objects and sends
 * resettostart, 1 shakes the camera, 2 sends gear, and any other index sends gate and shows the
 * objects.
 */
using UnityEngine;

public class ForrestSetFilterActionC130 : ForrestSetFilterAction 
{
	public GameObject[] filtersToActivate;

	ForrestSetFilter filter;
	ForrestSetFilter set;
	Animator animatorC130;

	public override void Action (int index) 
	{
		// The filter, its instantiated set and the set's first child Animator are looked up when
		// first needed and kept across calls.
		if(!filter){
			filter = GetComponent<ForrestSetFilter>();
		}

		if(filter){
			if(!set){
				set = filter.instantiated;
			}

			switch(index){
			case -1:
				for(int i = 0; i< filtersToActivate.Length; i++){
					filtersToActivate[i].SetActive(false);
				}

				if(!animatorC130){
					animatorC130 = set.GetComponentInChildren<Animator>();
				}

				animatorC130.SetTrigger("resettostart");
				break;
			case 1:
				 SceneAssembler.GetInstance().GetSmoothCameraScript().ShakeCamera(10.0f, 0.12f);
				break;
			case 2:
				if(!animatorC130){
					animatorC130 = set.GetComponentInChildren<Animator>();
				}
				animatorC130.SetTrigger("gear");
				break;
			default:
				if(!animatorC130){
					animatorC130 = set.GetComponentInChildren<Animator>();
				}
				animatorC130.SetTrigger("gate");
				for(int i = 0; i< filtersToActivate.Length; i++){
					filtersToActivate[i].SetActive(true);
				}
				break;
			}
		}
	}
}
