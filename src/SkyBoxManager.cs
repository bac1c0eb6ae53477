/*
 * Lazily creates the sky box from a Resources prefab and swaps its texture per scenery.
 * ChangeSkyBox loads the first texture from the scenery's folder and skips the work if that folder
 * is already loaded. It then releases the previous folder through the same loader.
 */
using UnityEngine;

public class SkyBoxManager : MonoBehaviour {
	private const string SKYBOX_PATH = "GameResources/SkyBox/";
	private static GameObject skyBoxManagerGameObject;
	private static string SKY_BOX_MANAGER_PATH = "SkyBoxForrest";
	private static SkyBoxManager skyBoxManager;
	private string lastPathChargedPath;
	private MeshRenderer meshRenderer;

	public static SkyBoxManager GetInstance() {
		if(skyBoxManager==null){
			GameObject skyBoxPrefab = (GameObject)Resources.Load(SKY_BOX_MANAGER_PATH, typeof(GameObject));
			skyBoxManagerGameObject = (GameObject)Instantiate(skyBoxPrefab);
			skyBoxManager = (SkyBoxManager) (skyBoxManagerGameObject.GetComponent<SkyBoxManager>());
			skyBoxManager.InitMesh();
		}
		return skyBoxManager;
	}

	public void ChangeSkyBox(int newScenery){
		SFResourcesLoader sfResourcesLoader = SFResourcesLoader.Instance;
		// For scenery 2 this gives "GameResources/SkyBox/2/", which is also the key later used to
		// release it.
		string targetPath = SKYBOX_PATH + newScenery + "/";
		if(!targetPath.Equals(lastPathChargedPath)){
			this.meshRenderer.material.mainTexture = sfResourcesLoader.LoadOneFromFolder<Texture2D>(targetPath);
			// The new texture is assigned before the old folder is destroyed. The value is null
			// only before the first change.
			if(lastPathChargedPath != null){
				sfResourcesLoader.DestroyObject(lastPathChargedPath);
			}
			lastPathChargedPath = targetPath;
		}
	}

	private void InitMesh() {
		this.meshRenderer = GetComponent<MeshRenderer>();
	}
}
