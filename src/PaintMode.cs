/// <summary>
/// Values are implicit, so inserting a member shifts every later value, including the MaxCount
/// markers.
/// </summary>
public enum PaintMode 
{
	Start,		// 開始位置.

	Back,		// 背景用.

	Scarp,		// 障害.

	Block,		// 通常ブロック.

	// 大物を置けずに小物置きたい時は下を使えばいいよ
	NormalBlock,	// 通常ブロック再配置用.

	Plant,		// 芽.

	Seed,		// 種.

	LockBlock,	// 鍵.

	SideBlock,	// 横のブロック.

	NetPlants,	// 網.

	Apple,		// リンゴ.

	ApplePlant,		// リンゴの成長.

	Crack1 ,	// ヒビ 1.

	Crack2,		// ヒビ　2.

	Crack3,		// ヒビ 3.

	Crack4,		// ヒビ 4.

	AnimalCrack,	//	動物用ヒビ.

	CrackMaker,	// ヒビを指定して、その他にヒビを生やす.

	/// <summary>
	/// Each MaxCount marker closes a group. It is a member itself, so it takes up a value in the
	/// sequence, and new tools must go below it as its own comment says.
	/// </summary>
	MaxCount1 ,	// このコードより上に追加しちゃダメよ🌟．SkipToEndOfFile

	Candy,		// あめ.

	Tornado,		// 竜巻.	

	Key,			// 鍵.	

	Clock,		// 時計.

	Duck,		// あひる.

	Water,		// 水.

	Cactus,		// サボテン.

	Deco01,		//小物１.

	KeyPlant,	// 鍵配置.

	ClockPlant,	//時計配置.

	DuckPlant,	// あひる配置.

	WaterMaker,	// 水配置.

	PortalIn,		// ポータル入り口1.

	PortalOut,	// ポータル出口1.

	PortalIn2,		// ポータル入り口2.

	PortalOut2,	// ポータル出口2.

	Rock,		// 岩.

	Stone,		// 石.

	MaxCount2 ,	// このコードより上に追加しちゃダメよ🌟．SkipToEndOfFile

	AppleSeed,		// リンゴの種.

	HLineBomb,				// 横ライン爆弾.

	VLineBomb,		// 縦ライン爆弾.

	EBomb,		// E爆弾.

	RainbowBomb,	// レインボー爆弾.

	LaboratoryAnimal, // 実験動物.

	Doll,	// 人形.

	VineFlower,	// ツタ花.

	Vine,	// ツタ.

	/// <summary>
	/// The None3 members only keep positions and are not used, so removing them would shift the
	/// tools after them.
	/// </summary>
	None3_10,		//使用しない.適当に繋いでください.

	TreasureBox,	// 宝箱（前半部分）.

	TreasureBoxRock,// 宝箱（後半部分）.

	CherryBlock5,	// チェリー岩５.

	CherryBlock10,	// チェリー岩１０.

	None3_20,		//使用しない.適当に繋いでください.

	appleBomb,				//リンゴ爆弾.
	
	SmallTimeBomb,			//爆発する時間爆弾（スモール）.

	LargeTimeBomb,			//爆発する時間爆弾（ラージ）.

	MaxCount3 ,	// このコードより上に追加しちゃダメよ🌟．SkipToEndOfFile

	PlantPot01,		// 植木鉢１.

	PlantPot02,		// 植木鉢２.

	PlantPot03,		// 植木鉢３.

	ApplePlantPot01,		// りんご付き植木鉢１.

	ApplePlantPot02,		// りんご付き植木鉢２.

	ApplePlantPot03,		// りんご付き植木鉢３.

	EventPlant,			//イベント（まる子）植木鉢.

	SlimeStart,			//スライム.

	Slime,				//スライム.

	Orange,			//ミカン.

	HoneyPlant,			//蜂の巣.

	HoneyBox,			//ハチミツ箱.

	BlockHP20,			//ブロックHP２０.

	BlockHP50,			//ブロックHP５０.

	Skill01,			//スキル用のフィールド.

	keyPlant01,			//キー付き植木鉢１.
	keyPlant02,			//キー付き植木鉢２.
	keyPlant03,			//キー付き植木鉢３.

	MaxCount4 ,	// このコードより上に追加しちゃダメよ🌟．SkipToEndOfFile	

	/// <summary>
	/// MaxCount is the last member, so its value is equal to the number of members above it,
	/// markers included.
	/// </summary>
	MaxCount ,	// このコードより上に追加しちゃダメよ🌟．

}
