/// <summary>
/// Marks the test power-up entries listed by PowerUpContainer.
/// </summary>
public interface IPowerUpTest
{
}
