using UnityEngine;

/// <summary>
/// A stone holding a bomb: when it breaks it fires a BlockBomb on its cell. _blockType is the
/// colour of the blast that broke it (line and rainbow bombs use it; eNone lets the bomb choose).
/// </summary>
public class RockBomb : Stone {

	[System.NonSerialized] public BlockType _blockType;

	protected override string SpriteName { get { return "rockBomb"; } }

	protected virtual BlockBombType BombType { get { return BlockBombType.eRockBomb; } }

	protected override void Unlink(BlockBackData back)
	{
		back._rockBomb = null;
	}

	protected override void RemoveFromList()
	{
		ManagerBlock.instanse._listRockBomb.Remove(this);
	}

	/// <summary>
	/// The bomb keeps this rock's _uniqueIndex (a rock bomb keeps it; the others draw a new one).
	/// </summary>
	protected override void Release()
	{
		BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
		bomb._uniqueIndex = _uniqueIndex;
		bomb._indexX = _indexX;
		bomb._indexY = _indexY;
		bomb._type = BombType;
		bomb._blockType = _blockType;
	}
}
