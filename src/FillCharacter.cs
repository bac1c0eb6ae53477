using UnityEngine;

/// <summary>
/// On the character select screen: turns the browsed character back to the one in use.
/// </summary>
public class FillCharacter : MonoBehaviour
{
	/// <summary>
	/// The browse buttons share one position, so moving it through the button that shows the
	/// character also sets where the next browse starts.
	/// </summary>
	public void SelectActual()
	{
		int characterID = PlayerSaveGame.GetInstance().GetActualCharacterID();
		foreach (OnClickChangeCharacterToBuy changer in GetComponentsInChildren<OnClickChangeCharacterToBuy>(true))
		{
			if (changer.characterContainer != null)
			{
				IPurchasable actual = changer.GetPurchasableByFK(characterID);
				if (actual != null)
				{
					changer.RefreshInterface(changer.interfaceParentToSearch, actual);
				}
				return;
			}
		}
	}
}
