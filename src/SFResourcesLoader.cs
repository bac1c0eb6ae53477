using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads one asset from a Resources folder and keeps it under the folder path, so the caller can
/// release it by the same path when it moves on to another folder.
/// </summary>
public class SFResourcesLoader {

	private Dictionary<string, Object> loaded = new Dictionary<string, Object>();

	private static SFResourcesLoader instance;

	public static SFResourcesLoader Instance {
		get {
			if (instance == null) {
				instance = new SFResourcesLoader();
			}
			return instance;
		}
	}

	/// <summary>
	/// The first asset of type T in the folder, or null when there is none.
	/// </summary>
	public T LoadOneFromFolder<T>(string folder) where T : Object {
		Object asset;
		if (!loaded.TryGetValue(folder, out asset)) {
			Object[] assets = Resources.LoadAll(folder, typeof(T));
			asset = assets.Length > 0 ? assets[0] : null;
			loaded[folder] = asset;
		}
		return (T)asset;
	}

	public void DestroyObject(string folder) {
		Object asset;
		if (loaded.TryGetValue(folder, out asset)) {
			loaded.Remove(folder);
			if (asset != null) {
				Resources.UnloadAsset(asset);
			}
		}
	}
}
