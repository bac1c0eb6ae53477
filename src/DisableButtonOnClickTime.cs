/*
 * Adds a click handler to this object's ZalsaVelUIButton that disables the button and re-enables
 * it after timeToEnable seconds, so repeat clicks are blocked for that span.
 */
using UnityEngine;

public class DisableButtonOnClickTime : MonoBehaviour {
  public float timeToEnable = 1f;

  /// <summary>
  /// Without a ZalsaVelUIButton on the same object nothing is hooked. The delay is read once here,
  /// so later changes to timeToEnable have no effect.
  /// </summary>
  private void Awake()
  {
    ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton>();
    if (button != null)
    {
      button.onClick.Add(new DisableAndEnableInTime(timeToEnable, button));
    }
  }

  public class DisableAndEnableInTime : EventDelegate
  {
    private float timeToEnable;
    private ZalsaVelUIButton button;

    public DisableAndEnableInTime(float timeToEnable, ZalsaVelUIButton button)
    {
      this.timeToEnable = timeToEnable;
      this.button = button;
    }

    public override bool Execute()
    {
      if (button != null)
      {
        button.isEnabled = false;
        // Invoke runs EnableButtonNow on the button by name; that method must exist on
        // ZalsaVelUIButton.
        button.Invoke("EnableButtonNow", timeToEnable);
      }
      return true;
    }
  }
}
