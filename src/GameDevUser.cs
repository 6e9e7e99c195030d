/// <summary>
/// Three developer identifiers with implicit values 0, 1 and 2.
/// </summary>
public enum GameDevUser
{
	VIC,
	OLLY,
	EDWARD,
}
