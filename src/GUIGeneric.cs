/*
 * Wraps one NGUI screen prefab loaded from Resources. GetUIRoot loads and instantiates it lazily
 * and reports the outcome through OnGUIInitializated, which subclasses override. SetLabel and
 * AddButtonOnClick find children by name and cache the labels and buttons on first use. Show
 * tracks visibility: it enables or disables the buttons, fades the panel in on open, and closes
 * through Execute, which deactivates the root. Because the class is an EventDelegate, an instance
 * can itself be registered as a click action.
 */
using UnityEngine;
using System;

public class GUIGeneric : EventDelegate
{
	private GameObject uiRoot;
	private UIRoot uiRootInstantiated;
	
	private UILabel[] uiLabelCached;
    private ZalsaVelUIButton[] buttons;
	
	protected string rootPath;
	
	private bool isShowed;
	
	/// <summary>
	/// GetUIRootPath returns this path unless a subclass overrides it.
	/// </summary>
	public GUIGeneric (string rootPath)
	{
		this.rootPath = rootPath;
	}
	
	public GUIGeneric () {}
	
	public UIRoot GetUIRoot()
	{
		// After a successful load the instance is reused. If loading fails, uiRootInstantiated
		// stays null, so every later call loads again and calls OnGUIInitializated(false) again.
		if(this.uiRootInstantiated == null)
		{
			if(this.uiRoot == null)
			{
				string path = GetUIRootPath();
				this.uiRoot = (GameObject) Resources.Load(path, typeof(GameObject));
			}
			
			if(this.uiRoot != null)
			{
				this.uiRootInstantiated = ((GameObject) GameObject.Instantiate(this.uiRoot)).GetComponent <UIRoot>();
			}
		
			OnGUIInitializated(this.uiRootInstantiated != null);
		}
		
		return this.uiRootInstantiated;
	}
	
	/* Sobreposto para ver se o elemento foi inicializado*/
	public virtual void OnGUIInitializated(bool ok)
	{
		
	}
	
	public virtual string GetUIRootPath()
	{
		return rootPath;
	}
	
	public void SetLabel(string _name, string _valueText)
	{
		if(uiLabelCached == null)
		{
			UIRoot uiInterface = this.GetUIRoot();			
			if(uiInterface != null)
			{
				// Passing true includes inactive labels, so labels in hidden parts of the screen
				// can still be set.
				uiLabelCached = uiInterface.GetComponentsInChildren<UILabel>(true);
			}
		}
		
		// Only the last label in the cached array with a matching name is changed; other labels
		// with the same name keep their text.
		for(int i = uiLabelCached.Length - 1; i >= 0 ; i--)
		{
		    UILabel uiLabel = uiLabelCached[i];
			if(uiLabel != null)
			{
				if(uiLabel.name.Equals(_name))
				{
					uiLabel.text = _valueText;
					break; // stop foreach - performance
				}
			}
			else
			{
				Debug.Log(" SetLabel GUIGeneric uiLabelCached uiLabel is null - name --> " + uiRoot.name);
			}
		}
	}
	
	// Evento sempre deve mandar alguma mensagem
	public bool AddButtonOnClick(string _name,EventDelegate _eventDelegate)
	{
		// Unlike SetLabel, this adds the delegate to every button with the matching name. It
		// returns true when no button matched.
		bool notFound = true;
		
		// pegando os botões, compoenent ZalsaVel button
		if(this.buttons == null)
		{
            // Without the includeInactive flag, only buttons active at the first lookup are cached
            // and can be wired.
            this.buttons = GetUIRoot().GetComponentsInChildren<ZalsaVelUIButton>();
		}

        foreach (ZalsaVelUIButton button in this.buttons)
        {
            if (button != null && button.name.Equals (_name))
            {
                notFound = false; // achei o que queria.
                button.onClick.Add(_eventDelegate);
            }
        }
				
		if(notFound)
		{
			Debug.Log ("Error Button " + _name + " was not finded.");
		}
		
		return notFound;
	}
	
	public virtual void Show(bool show)
	{
		this.Show (show, true);
	}
	
	public virtual void Show(bool show, bool animate)
	{
		// The default fade-in lasts 0.3 seconds and starts with no delay.
		this.Show (show, animate, 0.3f, 0f);
	}
	
	public virtual void Show(bool show, bool animate, float timeTurnOn, float offSetTurnOn)
	{
		// A call with the current visibility changes nothing except re-storing the flag.
		if(show != this.isShowed)
		{
			UIRoot menu = this.GetUIRoot();
            // buttonActivate
            this.ButtonActivate (menu, show);
            if (show)
            {
                if (animate)
                {
                    /* Open Panel */
					menu.gameObject.SetActive(show);
		            UIPanel panel = menu.GetComponent<UIPanel>();
					if(panel == null)
					{
						panel = menu.GetComponentInChildren<UIPanel>();
					}
		            // The fade runs on the root's own UIPanel or, failing that, on its first child
		            // panel. Any onFinished callbacks on the returned tween are cleared.
		            ZalsaVelTweenAlphaSimple forcesTween = ZalsaVelTweenAlphaSimple.Begin (panel.gameObject, timeTurnOn, offSetTurnOn, true);
		            if(forcesTween != null)
		            {                        
		                forcesTween.onFinished.Clear();
		            }
                }
                else
                {
					menu.gameObject.SetActive(show);
                    UIPanel panel = menu.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        // Without animation the panel appears at full opacity at once, which
                        // undoes an alpha of 0 left by an animated close.
                        panel.alpha = 1;
                    }
                }
            }
            else if (this.isShowed)
            {
                if (animate)
                {
                    /* Close Panel */
                    UIPanel panel = menu.GetComponent<UIPanel>();
					if(panel == null)
					{
						panel = menu.GetComponentInChildren<UIPanel>();
					}
					// Alpha is set to 0 before Execute deactivates the root, so the next animated
					// open starts from transparent.
					panel.alpha = 0;
					this.Execute ();
                }
                else
                {
                    this.Execute (); // close panel
                }
            }
		}
		
		this.isShowed = show;
	}
	
	/// <summary>
	/// Inactive buttons are included, so every button on the screen follows the visible state.
	/// </summary>
	private void ButtonActivate(UIRoot mainMenu, bool activate)
	{
		ZalsaVelUIButton[] buttons = mainMenu.GetComponentsInChildren<ZalsaVelUIButton>(true);
		foreach(ZalsaVelUIButton button in buttons)
		{
			button.enabled = activate;
		}
	}

	
	/// <summary>
	/// Hides the screen by deactivating its root, loading it first if needed. This is also the
	/// action run when the object is used as an EventDelegate.
	/// </summary>
	public override bool Execute ()
	{
		UIRoot uiInterface = this.GetUIRoot();            
		uiInterface.gameObject.SetActive(false);
		return true;
	}
}
