/*
 * Pressing N gives three inputs of this renderer's procedural material random opaque colors, then
 * rebuilds its textures.
 */
using UnityEngine;

public class SubstanceShaderTest : MonoBehaviour {
	
	ProceduralMaterial myPMaterial;
	
	void Start()
	{
		// The as cast leaves null if the shared material is not procedural.
		myPMaterial = renderer.sharedMaterial as ProceduralMaterial;
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.N))
		{
			Color color = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f), 1);		
			myPMaterial.SetProceduralColor("pantalon", color);		
			
			color = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f), 1);		
			myPMaterial.SetProceduralColor("camisa", color);	
			
			color = new Color(Random.Range(0f,1f), Random.Range(0f,1f), Random.Range(0f,1f), 1);		
			myPMaterial.SetProceduralColor("pelo", color);	
			
			myPMaterial.RebuildTextures();
		}
	}
}
