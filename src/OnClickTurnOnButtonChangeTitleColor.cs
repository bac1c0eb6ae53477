/*
 * Makes the ZalsaVelUIButtons under one parent a radio-style group. Clicking a button disables its
 * button component and gives it the on color, while the others are re-enabled and colored off. The
 * first UILabel in each button gets the opposite color, so the active button has an on background
 * with an off title, and inactive ones the reverse.
 */
using UnityEngine;

public class OnClickTurnOnButtonChangeTitleColor : MonoBehaviour
{

    public bool turnedOn;
    public Color on;
    public Color off;
    private ZalsaVelUIButton[] gameObjectsToDisable;
    private GameObject gameObjectToEnable;

    private void Start()
    {
        ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton>();
        gameObjectToEnable = gameObject;
        // Gathered once at Start, including inactive children and this button; buttons added under
        // the parent later are left out.
        gameObjectsToDisable = transform.parent.gameObject.GetComponentsInChildren<ZalsaVelUIButton>(true);
        button.onClick.Add(new EventDelegateTurnOnButton(gameObjectsToDisable, gameObjectToEnable, on, off));

        // Marks the starting button without a click; the other buttons keep the colors they were
        // given in the scene.
        if (turnedOn)
        {
            button.enabled = false;
            TurnColor(this.gameObject);
        }
    }

    public void TurnColor(GameObject gameObjectToEnable)
    {
        UISprite backgroundSprite = gameObjectToEnable.GetComponent<UISprite>();
        backgroundSprite.color = on;

        // GetComponentInChildren also checks this object itself and returns the first match; a
        // button without a UILabel throws here.
        UILabel title = gameObjectToEnable.GetComponentInChildren<UILabel>();
        title.color = off;
    }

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
            if (gameObjectsToDisable != null)
            {
                foreach (ZalsaVelUIButton button in gameObjectsToDisable)
                {
                    if (!button.Equals(gameObjectToEnable))
                    {
                        button.enabled = true;
                        UISprite backgroundSprite = button.GetComponent<UISprite>();
                        backgroundSprite.color = off;
                        button.GetComponentInChildren<UILabel>().color = on;
                    }
                }
            }

            // Runs after the loop, so the clicked button always ends up on, whatever the loop set.
            if (gameObjectToEnable != null)
            {
                gameObjectToEnable.GetComponent<ZalsaVelUIButton>().enabled = false;
                UISprite backgroundSprite = gameObjectToEnable.GetComponent<UISprite>();
                backgroundSprite.color = on;
                gameObjectToEnable.GetComponentInChildren<UILabel>().color = off;
            }

            return true;
        }

    }

}
