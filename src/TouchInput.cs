/// <summary>
/// One input event handed by ManagerInput to the InputGameObjects. Built from the TYPE value
/// (2 right, 3 left, 4 down, 5 up), as Helper does to fake swipes.
/// </summary>
public class TouchInput
{
	public enum TYPE
	{
		UNKOWN = 0,
		TAP = 1,
		RIGHT = 2,
		LEFT = 3,
		DOWN = 4,
		UP = 5,
		START_PRESS = 6,
		END_PRESS = 7
	}

	public TYPE EventType;

	public TouchInput(int type)
	{
		EventType = (TYPE)type;
	}
}
