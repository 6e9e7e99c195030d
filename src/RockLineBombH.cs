/// <summary>
/// A stone that fires a horizontal line bomb in the colour of the blast that broke it.
/// </summary>
public class RockLineBombH : RockBomb {

	protected override string SpriteName { get { return "rockLineH"; } }

	protected override BlockBombType BombType { get { return BlockBombType.eLineH; } }

	protected override void Unlink(BlockBackData back)
	{
		back._rockLineBombH = null;
	}

	protected override void RemoveFromList()
	{
		ManagerBlock.instanse._listRockLineBombH.Remove(this);
	}
}
