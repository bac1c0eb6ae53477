/// <summary>
/// Data subtype of a character item: where ItemsManager hangs it on the character. Zero (no
/// subtype) hangs it from Forrest himself.
/// </summary>
public enum ItemDataSubType
{
	CHARACTER_HAT = 1,
	CHARACTER_ITEM = 2,
	CHARACTER_ANCHOR = 3
}
