/// <summary>
/// A body moved by a control.
/// </summary>
public interface IControlled
{
}
