/// <summary>
/// Growth values 0 to 5; eStackPlant1 and eStackPlant3 alias ePlant01 and ePlant03.
/// </summary>
public enum GrowType
{
	eNone = 0,
	ePlant01 = 1,
	ePlant02 = 2,
	ePlant03 = 3,
	eHp1 = 4,
	eHp2 = 5,
	eStackPlant1 = ePlant01,
	eStackPlant3 = ePlant03,
}
