/// <summary>
/// Implicit order from zero; eNone comes last at eight, not first.
/// </summary>
public enum OldGameClearType
{
	eCrack,			//ヒビ
	eScore,			//スコア
	eKey,			//鍵
	eAnimalBlock,	//動物
	eLava,			//溶岩
	eRail,			//鉄道（ひらけ）
	
	eBonusStage,             /** ボーナスステージ */
	eRace,			//かけっこ.
	
	eNone,			//なし.
}
