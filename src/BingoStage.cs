/*
 * Serializable bingo chapter data: ret, the last chapter index and type, a tutorial flag, and
 * per-chapter map versions, step rewards as type-value pairs, and lucky indexes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProtocolBingoData
{
	public int ret;
	public int currentIndex;	// サーバー上に記録されている最後に挑戦したチャプターのインデックス
	public int currentType;		// 最後に挑戦したチャプターのインデックスタイプ
	public int isTutorial;
	public List<BingoChapterInfo> infos;
}

[Serializable]
public class BingoChapterInfo
{
	public int index;
	public int type;
	public int mapVersion;
	public List<BingoStepRewardInfo> stepRewardInfos;
	public List<BingoLuckyRewardInfo> luckyInfos;
}

[Serializable]
public class BingoStepRewardInfo
{
	public int type;
	public int value;
}

[Serializable]
public class BingoLuckyRewardInfo
{
	public int index;
}
