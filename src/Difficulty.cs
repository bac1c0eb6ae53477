/// <summary>
/// Difficulty of a road module; the values index ForrestModuleGeneratorManager.modulesByDifficulty.
/// </summary>
public enum Difficulty
{
	easy,
	normal,
	hard
}
