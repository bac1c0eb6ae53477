/// <summary>
/// A store screen shown for a context (Store.CONTEXT_*).
/// </summary>
public interface IStore
{
}
