/// <summary>
/// A power-up that changes the score points of a kind of scorable item while it is active.
/// </summary>
public interface IScorablePowerUp
{
	int CalculateScore (int baseScore, Constants.ScorableType scorableItemType);
}
