/*
 * A test screen for the WPresage SDK: buttons call Init and then AdToServe, and every step and
 * handler callback is written to the console label, newest line first.
 */
using UnityEngine;

public class OguryTestGUI : MonoBehaviour{

	public UILabel console;
	
	void OnEnable(){
		ShowInfo ();
	}

	void Start(){
		// ShowInfo runs on both enable and start; it clears first, so the second run replaces the
		// first rather than doubling it.
		ShowInfo ();
	}
	
	public void Init(){
		AddConsoleMessage("[*] Initializing API...");
		
		WPresage.Initialize ();
		WPresage.Start ();
	}
	
	public void AdToServe(){
		AddConsoleMessage("[*] Calling AdToServe... (Label: \"interstitial\")");
		WPresage.AdToServe ("interstitial", new WHandlerImpl(this));
	}
	
	public void AddConsoleMessage(string message){
		// Prepending keeps the latest message at the top; console must be assigned here, unlike in
		// ClearConsole.
		console.text = message+"\n"+console.text;
	}
	
	public void ClearConsole(){
		if (this.console != null) {
			console.text = string.Empty;
		}
	}
	
	public void ShowInfo(){
		ClearConsole ();
		AddConsoleMessage("-----------");
		AddConsoleMessage("[i] Current bundle id: com.example.game");
		AddConsoleMessage("[i] Current presage key: YOUR_PRESAGE_KEY");
		AddConsoleMessage("-----------");
	}
	
	public class WHandlerImpl : WPresage.WHandler{
		
		private OguryTestGUI parent;
		
		public WHandlerImpl(OguryTestGUI parent){
			this.parent = parent;
		}
		
		public void OnAdNotFoundHandler(){
			Debug.Log ("onAdNotFoundHandler");
			parent.AddConsoleMessage("[-] OnAdNotFoundHandler called!");
		}
		
		public void OnAdFoundHandler(){
			Debug.Log ("onAdFoundHandler");
			parent.AddConsoleMessage("[+] OnAdFoundHandler called!");
		}
	}
}
