/*
 * On click, dismisses through DismissOnClick and then, if the GUI manager reports a restart, opens
 * the configured menu. In map mode it swaps the first game-over screen for the map version.
 */
using UnityEngine;

public class ShowMenuOnClickIfRestart : DismissOnClick {

    public GUIManager.GUIInterface showOnRestart;

    public void OnClick() {
        // Rewrites the field itself, so the swap persists for later clicks.
        if (showOnRestart == GUIManager.GUIInterface.GUI_GAMEOVER_1 && MapLevelManager.Instance.modeMap) {
            showOnRestart = GUIManager.GUIInterface.GUI_MAP_GAME_OVER;
        }

        base.OnClick();

        if ( GUIManager.GetInstance().MustRestart()) {
            GUIManager.GetInstance().ShowMenu(showOnRestart);
        }
    }
}
