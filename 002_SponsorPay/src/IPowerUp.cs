/// <summary>
/// A power-up on the road, known by its item id.
/// </summary>
public interface IPowerUp
{
	int GetID ();
}
