/*
 * Start gathers the group and hooks an EventDelegateTurnOnButton into this button's clicks, and if
 * turnedOn is set it marks this button as active. The active button gets the on sprite color, and
 * its ZalsaVelUIButton component is disabled so it cannot be clicked again.
 */
using UnityEngine;

/// <summary>
/// Makes this button one of a radio-style group: every ZalsaVelUIButton under the same parent is a
/// member, and clicking one turns it on and the others off.
/// </summary>
public class OnClickTurnOnButton : MonoBehaviour {

    public bool turnedOn;
    public Color on;
    public Color off;
    private ZalsaVelUIButton[] gameObjectsToDisable;
    private GameObject gameObjectToEnable;

    private void Start()
    {
        Debug.Log("OnClickTurnOnButton " + turnedOn);
        ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton>();
        gameObjectToEnable = gameObject;
        // The group is gathered once, including inactive children and this button itself, so
        // buttons added under the parent later are not members.
        gameObjectsToDisable = transform.parent.gameObject.GetComponentsInChildren<ZalsaVelUIButton>(true);
        button.onClick.Add(new EventDelegateTurnOnButton(gameObjectsToDisable, gameObjectToEnable, on, off));

        if(turnedOn)
        {
            button.enabled = false;
            TurnColor(this.gameObject, on);
        }        
    }

    public void TurnColor(GameObject gameObjectToEnable, Color color)
    {
        UISprite backgroundSprite = gameObjectToEnable.GetComponent<UISprite>();
        backgroundSprite.color = on;
    }

    /// <summary>
    /// Holds the group, the clicked object and both colors as they were when Start ran, so changing
    /// on or off on the component afterwards does not affect clicks.
    /// </summary>
    public class EventDelegateTurnOnButton : EventDelegate
    {
        public ZalsaVelUIButton[] gameObjectsToDisable;
        public GameObject gameObjectToEnable;
        public Color on;
        public Color off;

        public EventDelegateTurnOnButton(ZalsaVelUIButton[] _gameObjectsToDisable, GameObject _gameObjectToEnable, Color on, Color off)
        {
            this.gameObjectsToDisable = _gameObjectsToDisable;
            this.gameObjectToEnable = _gameObjectToEnable;
            this.on = on;
            this.off = off;
        }

        public override bool Execute()
        {
            // Each other member is re-enabled and set to the off color first.
            if (gameObjectsToDisable != null)
            {
                foreach (ZalsaVelUIButton button in gameObjectsToDisable)
                {
                    if (!button.Equals(gameObjectToEnable))
                    {
                        button.enabled = true;
                        UISprite backgroundSprite = button.GetComponent<UISprite>();
                        backgroundSprite.color = off;
                    }
                }
            }

            // This step runs after the loop, so the clicked button always ends up on and disabled,
            // whatever the loop did.
            if (gameObjectToEnable != null)
            {
                gameObjectToEnable.GetComponent<ZalsaVelUIButton>().enabled = false;
                UISprite backgroundSprite = gameObjectToEnable.GetComponent<UISprite>();
                backgroundSprite.color = on;
            }

            return true;
        }

    }

}
