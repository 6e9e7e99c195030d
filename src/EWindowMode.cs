/// <summary>
/// Twelve window modes valued 0 to 11 in declaration order, eGame first.
/// </summary>
public enum EWindowMode
{
	eGame,
	eEditHome,
	eMake1,
	eMake2,
	eMake3,
	eMake4,
	eSetting,
	eScore,
	eBackground,
	eAttack,
	eAttackSetting,
	eTreasureSet

}
