/// <summary>
/// A power-up on the road.
/// </summary>
public interface IPowerUp
{
}
