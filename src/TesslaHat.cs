/*
 * While the hat is equipped, every material in the scene's Init gets fondoBikiniShader.
 * Unequipping or disabling puts normalShader back.
 */
using UnityEngine;

public class TesslaHat : ItemConsumable
{
	public Shader normalShader;
	public Shader fondoBikiniShader;
	
	protected override void EquipItem ()
	{
		base.EquipItem ();
		
		AssignMaterials (fondoBikiniShader);
	}

	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		AssignMaterials (normalShader);
	}
	
	/// <summary>
	/// Restores the normal shader even when the object is disabled without an unequip.
	/// </summary>
	public void OnDisable ()
	{
		AssignMaterials (normalShader);
	}
	
	private void AssignMaterials (Shader shaderToAsign)
	{
		Init init = SceneAssembler.GetInstance ().GetInit ();
		
		// Without an Init object, no shader is changed.
		if (init != null) {
			Material[] materials = SceneAssembler.GetInstance ().GetInit ().materials;

			for (int i = 0; i < materials.Length; i++) {
				materials [i].shader = shaderToAsign;
			}
		}
	}
}
