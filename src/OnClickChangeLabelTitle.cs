/*
 * At Start, adds a click action that sets a label's text to a fixed title, or points a localized
 * label at a new key and refreshes it, or both. Each part is skipped when its target or its value
 * is null.
 */
using UnityEngine;

public class OnClickChangeLabelTitle : MonoBehaviour {
		
		public UILocalize labelLocalize;
		public string localizeID;
		public UILabel label;
		public string notLocalizedTitle;

		// Use this for initialization
		void Start () {
				// The four values are copied into the action now, so later changes to these fields
				// do not reach it. Each Start call adds an action without clearing the list.
				ZalsaVelUIButton zalsaVelUIButton = GetComponent<ZalsaVelUIButton> ();
		 
				zalsaVelUIButton.onClick.Add (new ChangeLabelTitleEventDelegate (labelLocalize,localizeID, label,notLocalizedTitle));
		}
	
		public class ChangeLabelTitleEventDelegate : EventDelegate
		{			
				private string localizeString;
				private string title;
				private UILabel label;
				private UILocalize labelLocalize;
		
				public ChangeLabelTitleEventDelegate (UILocalize _labelLocalize,string  _localizeString, UILabel _label, string _title)
				{ 
						this.localizeString = _localizeString;
						this.title = _title;
						this.label = _label;
						this.labelLocalize=_labelLocalize;
				}

			public override bool Execute ()
			{
				if(label!=null && title!=null){
					label.text = title;
				}
				if(labelLocalize != null && localizeString!=null)
				{
						labelLocalize.key=localizeString;
						labelLocalize.OnLocalize();
				}
				return true;
			}
	}

}
