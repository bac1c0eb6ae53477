/*
 * Runs a step-by-step intro on a ZalsaVelUIButton. OnEnable fills in the next label and title if
 * they are unset, hooks a NextButtonListener on the first enable and resets it on later ones. Each
 * click advances the step, changes title and label keys, and shows only the information widget
 * whose index equals the step; clicks past step 2 reset the scene.
 */
using UnityEngine;

public class ZalsaVelNextTest : MonoBehaviour
{
    public const int SHOW_FRIENDS = 1;
    public const int SHOW_POWER_UPS = 2;

    public int step;

    private ZalsaVelUIButton button = null;
    public UILocalize nextLabel;
    public UILocalize title;
    private NextButtonListener listener;
    public UIWidget[] downInformationWidgets;

    public void OnEnable()
    {
        if (nextLabel == null)
        {
            // Searches every UILocalize under the UI root, inactive ones included; if several are
            // named "Right Button label", the last one found is used.
            UILocalize[] labels = NGUITools.GetRoot(this.gameObject).GetComponentsInChildren<UILocalize>(true);
            foreach (UILocalize uiLabel in labels)
            {
                if (uiLabel.name.Equals("Right Button label"))
                {
                    nextLabel = uiLabel;
                }
            }
        }

        if (title == null)
        {
            // GameObject.Find sees only active objects, so an inactive title stays unset, and the
            // listener then skips title updates.
            GameObject title = GameObject.Find("Title label");
            if (title != null)
            {
                this.title = title.GetComponent<UILocalize>();
            }
        }

        // Created once, the listener keeps the label, title, step and widgets from this moment;
        // later edits to these fields do not reach it.
        if (button == null)
        {
            button = GetComponent<ZalsaVelUIButton>();
            listener = new NextButtonListener(nextLabel, title, step, downInformationWidgets);
            button.onClick.Add(listener);
        }
        else
        {
            listener.ForrestReset();
        }
    }

    public class NextButtonListener : EventDelegate, IReset
    {
        private int step;
        private UILocalize title;
        private UILocalize label;
        private UIWidget[] downInformationWidgets;
        private string playString = "play";
        private string initialLabelKey;

        /// <summary>
        /// Stores the label's starting key so ForrestReset can restore it.
        /// </summary>
        public NextButtonListener(UILocalize _label, UILocalize _title, int _step, UIWidget[] downInformationWidgets)
        {
            label = _label;
            initialLabelKey = label != null ? label.key : null;
            title = _title;
            this.downInformationWidgets = downInformationWidgets;

            if (title != null)
            {
                title.key = "mission";
                title.OnLocalize();
            }
            step = _step;
            ShowInformationWidget(step, downInformationWidgets);
        }

        public override bool Execute()
        {
            // The step rises before it is tested. From 0, the first click gives 1 and the friends
            // title, the second gives 2 with the play label and big_boost title, and any later
            // click resets the scene.
            step++;
            if (step == 1)
            {
                if (title != null)
                {
                    title.key = "friends";
                    title.OnLocalize();
                }
            }
            else if (step == 2)
            {
							if (label != null) {
								label.key = playString;
								label.OnLocalize ();
							} else {
									Debug.LogError("ZalsaVelNextTest NextButtonListener label null");
							}
              if (title != null)
              {
                title.key = "big_boost";
                title.OnLocalize();
              }
            }
            else
            {
                SceneAssembler.GetInstance().ResetScene();
                if (title != null)
                {
                    title.key = "big_boost";
                    title.OnLocalize();
                }
            }
            ShowInformationWidget(step, downInformationWidgets);
            return true;
        }

        public void ForrestHide()
        {
        }

        public void ForrestReset()
        {
            step = 0;
            if (title != null)
            {
                title.key = "mission";
                title.OnLocalize();
            }
            if (label != null)
            {
                label.key = initialLabelKey;
                label.OnLocalize();
            }
            ShowInformationWidget(step, downInformationWidgets);
        }

        /// <summary>
        /// Only the widget at index step is active, fading from 0 to full alpha over 0.2 seconds. A
        /// step at or past the array length hides them all, and the array must not be null.
        /// </summary>
        public void ShowInformationWidget(int step, UIWidget[] downInformationWidgets)
        {
            for (int i = 0; i < downInformationWidgets.Length; i++)
            {
                bool visible = true;
                UIWidget widget = downInformationWidgets[i];
                GameObject wigetGameobject = widget.gameObject;

                if (i != step)
                {
                    visible = false;
                }
                else
                {
                    widget.alpha = 0f;
                    TweenAlpha.Begin(wigetGameobject, .2f, 1);
                }

                wigetGameobject.SetActive(visible);
            }
        }
    }
}
