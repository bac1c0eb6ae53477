/// <summary>
/// Supplies GUIGeneric with the fixed path of the restart boost demo.
/// </summary>
public class GUIDemoRestartBoots : GUIGeneric {

    public override string GetUIRootPath(){
        return "GUI/GUI Demo/Demo GUI restart Boost";
    }
}
