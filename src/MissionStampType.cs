/// <summary>
/// Mission stamp kinds with fixed values: None is 0, Maruko is 1.
/// </summary>
public enum MissionStampType  
{
	None    = 0,
	Maruko  = 1,
}
