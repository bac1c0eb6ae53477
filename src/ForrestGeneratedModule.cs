/*
 * On Awake, gives the current scenery to every direct child set that has no scenery list. It also
 * measures how far the module's road pieces reach along world Z, and DepthDistance exposes that
 * span.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ForrestGeneratedModule : MonoBehaviour{
	public const int NUMBER_OF_DIFFICULTIES = 3;

	public int[] sceneries;
	
	private int actualScenery;
	private float depthDistance;

	public int arrayIndex;

	public KarmaModule initKarma = KarmaModule.APPEAR_SECOND;

	public float minVelocity = -1;
	public float maxVelocity = -1;
	public float minLevel = -1;
	public float maxLevel = -1;

	public Difficulty[] difficulties = new Difficulty[1];

	public enum KarmaModule{APPEAR_FIRST, APPEAR_SECOND, APPEAR_LAST};
		
	void Awake () {
		ActualScenery = ForrestSceneryManager.GetInstance ().GetActualScenery (false);
		// Both bounds start inverted, so the first road child sets them; each road piece counts as
		// reaching maxZExtension times 3 past its z. Road children at z 10 (extension 2) and z 20
		// (extension 1) give bounds 10 and 23, so the depth is 13. With no road child, the
		// subtraction overflows to negative infinity.
		float firstSkyZ = float.MaxValue;
		float lastSkyZ = float.MinValue;
		List<Transform> _coinTracks = new List<Transform> ();
		
		foreach (Transform child in transform) {
			ForrestSetFilter filter = child.GetComponent<ForrestSetFilter> ();
			if (filter != null) {
				InitActualScenery(filter);
				if( filter.road == 1){
					
					float z, _depthDistance, endZ;
				
					z = child.position.z;
					
					_depthDistance = filter.maxZExtension * 3;
					
					if(firstSkyZ > z){
						firstSkyZ = z;
					}
					
					endZ = (z + _depthDistance);
					if(lastSkyZ < endZ) {
						lastSkyZ = endZ;
					}

				}
			}
		}
		depthDistance = lastSkyZ - firstSkyZ;
		if (_coinTracks.Count > 0) {
			SelectCoinTrack(_coinTracks);
		}
	}
	
	void Update () {
		
	}

	public float DepthDistance{
		get{return depthDistance;}
	}
	
	private void SelectCoinTrack(List<Transform> _coinTracks){
		if(_coinTracks != null && _coinTracks.Count > 0){
			int cantTracks = _coinTracks.Count;
			int trackIndex = UnityEngine.Random.Range(0, cantTracks);
			Transform selectedTransform = _coinTracks.ToArray()[trackIndex];
			
			selectedTransform.gameObject.SetActive(true);
		}
	}
	
    public void InitActualScenery(ForrestSetFilter forrestSetFilter) {
		if(forrestSetFilter.scenery == null || forrestSetFilter.scenery.Length <= 0){
			forrestSetFilter.scenery = new int[]{ActualScenery};
		}
    }

    public int ActualScenery {
        get {
            return actualScenery;
        }
        set {
            actualScenery = value;
        }
    }

	public KarmaModule GetKarma(){
		return initKarma;
	}
}
