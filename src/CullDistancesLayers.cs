using UnityEngine;


/// <summary>
/// Sets per-layer cull distances on the main camera; a distance of 0 keeps the camera's far clip.
/// </summary>
public class CullDistancesLayers {
	
	private const int LAYER_SMALL_OBJECTS = 23;
	private const int LAYER_MEDIUM_OBJECTS = 24;
	private const int LAYER_MICRO_OBJECTS = 25;
	
	private const int DISTANCE_CULL_MICRO_OBJECTS = 20;
	private const int DISTANCE_CULL_SMALL_OBJECTS = 80;
	private const int DISTANCE_CULL_MEDIUM_OBJECTS = 90;
	
	public static void InitCullDistancesLayers(){
		
		// Culls by distance from the camera rather than by depth, so turning the camera doesn't
		// change what is culled.
		Camera.main.layerCullSpherical = true;
		// Unity takes one entry per layer, so the array must hold 32.
		float[] distances = new float[32];
		//For example, in a scene of forest leaves can be cull at ~80, and animals could be cull
		//at greater values.
		distances[LAYER_SMALL_OBJECTS] = DISTANCE_CULL_SMALL_OBJECTS;
		distances[LAYER_MEDIUM_OBJECTS] = DISTANCE_CULL_MEDIUM_OBJECTS;
		distances[LAYER_MICRO_OBJECTS]  = DISTANCE_CULL_MICRO_OBJECTS;
		Camera.main.layerCullDistances = distances;
	}
}
