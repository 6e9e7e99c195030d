/// <summary>
/// A stone that fires a rainbow on the colour of the blast that broke it (eNone: the most common
/// colour on the board).
/// </summary>
public class RockRainbowBomb : RockBomb {

	protected override string SpriteName { get { return "rockRainbow"; } }

	protected override BlockBombType BombType { get { return BlockBombType.eRockRainbow; } }

	protected override void Unlink(BlockBackData back)
	{
		back._rockRainbowBomb = null;
	}

	protected override void RemoveFromList()
	{
		ManagerBlock.instanse._listRockRainbowBomb.Remove(this);
	}
}
