/// <summary>
/// A stone that fires a vertical line bomb in the colour of the blast that broke it.
/// </summary>
public class RockLineBombV : RockBomb {

	protected override string SpriteName { get { return "rockLineV"; } }

	protected override BlockBombType BombType { get { return BlockBombType.eLineV; } }

	protected override void Unlink(BlockBackData back)
	{
		back._rockLineBombV = null;
	}

	protected override void RemoveFromList()
	{
		ManagerBlock.instanse._listRockLineBombV.Remove(this);
	}
}
