/// <summary>
/// Returns the fixed root path GUIGeneric uses for the goals demo screen.
/// </summary>
public class GUIDemoGoalMission : GUIGeneric {

    public override string GetUIRootPath(){
        return "GUI/GUI Demo/Demo GUI Goals";
    }
}
