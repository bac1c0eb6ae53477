/*
 * Main-menu screen loaded from a fixed Resources path. When its root is first instantiated, it
 * writes the saved max score and miles into the menu labels through GUIManager.
 */
using UnityEngine;

public class GUIMainMenu : GUIGeneric
{
    public GUIMainMenu()
	{
	}

    public override string GetUIRootPath()
    {
        return "GUI/GUI Main Menu";
    }

    /// <summary>
    /// Runs even when ok is false, so the labels are set whether or not loading succeeded.
    /// </summary>
    public override void OnGUIInitializated(bool ok)
    {
        SceneAssembler assembler = SceneAssembler.GetInstance();

        int scoreValue = assembler.GetMaxScore();
        float miles = assembler.GetMiles();

		GUIManager.GetInstance().SetMaxScoreLabel(scoreValue + string.Empty);
		GUIManager.GetInstance().SetScoreMILabel(miles + " mi");
    }
}
