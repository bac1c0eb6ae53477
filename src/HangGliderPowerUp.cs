/*
 * Its ApplyPowerUp activates the hang glider item with a fixed local position and Euler rotation.
 */
using UnityEngine;

public class HangGliderPowerUp : PowerUp
{

    public HangGliderPowerUp()
    {
    }

    /// <summary>
    /// Collect the Hang Glider PowerUp
    /// </summary>
    public override void ApplyPowerUp()
    {
        SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int)ItemsManager.ItemType.hang_glider, new Vector3(0.07277636f, 0.1140555f, 0.4846545f), new Vector3(-73.72971f, 149.507f, -58.07468f));
    }
}
