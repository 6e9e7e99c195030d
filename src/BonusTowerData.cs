//
// BonusTower情報.
//
public class BonusTowerData
{
	// 番号.
	public int index
	{
		set;
		get;
	}

	// ボーナスおはじき情報1.
	public int bot1
	{
		set;
		get;
	}
	
	// ボーナスおはじき情報2.
	public int bot2
	{
		set;
		get;
	}

	// コイン情報1.
	public int boc1
	{
		set;
		get;
	}

	// コイン情報2.
	public int boc2
	{
		set;
		get;
	}

	// 取得フラグ.
	public bool isGet
	{
		set;
		get;
	}

	// 取得可能か
	public bool canGet
	{
		set;
		get;
	}

	// 挑戦ステージNo
	public int lastStage
	{
		set;
		get;
	}
}
