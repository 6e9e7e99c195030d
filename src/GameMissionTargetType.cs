/// <summary>
/// Mission target kinds with fixed values 0 to 4, eScore first.
/// </summary>
public enum GameMissionTargetType
{
	eScore = 0,
	eAnimal = 1,	
	eKey = 2,
	eCrack = 3,
	eAnimalCrack = 4,
}
