/*
 * On enable, sets the UIWrapContent item size to a fraction of screen width or height: a width of
 * 1080 at 0.25 gives 270.
 */
using UnityEngine;

public class UpdateWrapContentItemSize : MonoBehaviour {

    public float itemSizeRelative = .25f;
    public bool scrollHorizontal = true;

    public void OnEnable()
    {
        UIWrapContent wrap = GetComponent<UIWrapContent>();
        wrap.itemSize = (int)Mathf.Round((scrollHorizontal) ? Screen.width * itemSizeRelative : Screen.height * itemSizeRelative);
    }
}
