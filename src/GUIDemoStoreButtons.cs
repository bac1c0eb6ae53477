/// <summary>
/// Hands GUIGeneric the constant root path of the store buttons demo.
/// </summary>
public class GUIDemoStoreButtons : GUIGeneric {
 
    public override string GetUIRootPath(){
        return "GUI/GUI Demo/Demo GUI Store Buttons";
    }
}
