/// <summary>
/// The runner's control as the level speed and the road generators see it.
/// </summary>
public interface IPlayerControl
{
	float GetVz ();
}
