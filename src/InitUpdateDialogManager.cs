/*
 * Lazily created singleton that asks the config manager to show its update dialog, but only when
 * the config manager reports that one must be shown.
 */
using UnityEngine;

public class InitUpdateDialogManager
{
    static InitUpdateDialogManager instance;

    public static InitUpdateDialogManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new InitUpdateDialogManager();
            }
            return instance;
        }
    }

    public void ShowUpdateDialog()
    {
        if(ConfigManager.GetInstance().MustShowUpdateDialog())
        {
            ConfigManager.GetInstance().ShowUpdateDialog();
        }
    }
}
