/*
 * On any trigger entry, clears the module generator's list and then reloads all modules, in that
 * order.
 */
using UnityEngine;

public class ResetModulesManager : MonoBehaviour {

	void OnTriggerEnter() {
		ForrestModuleGeneratorManager moduleManager = SceneAssembler.GetInstance().GetModuleGeneratorScript();
		moduleManager.ResetModulesList();
		moduleManager.LoadAllModules();
	}
}
