/// <summary>
/// Hooks of a moving set: when it starts, when it passes each point, and when it ends.
/// </summary>
public interface IForrestSetMove
{
	void OnInit ();

	void OnPass (int index);

	void OnEnd ();
}
