/// <summary>
/// Asked by RandomAction for the object behind a drawn number; null rejects the number.
/// </summary>
public interface RandomActionListener
{
	object OnRandomActionListener (int _random, object _arg);
}
