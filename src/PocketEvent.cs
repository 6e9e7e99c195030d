/*
 * Pocket event response: ret plus two lists keyed by stage number, one with per-stage int flags
 * and one with each stage's reward type and amount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PocketEventRewardData
{
	//Stage番号
	public int stageNumber;
	//報酬タイプ
	public int rewardType;
	//報酬数
	public int rewardValue;
}

public class PocketEventStageData
{
	//ステージ番号
	public int stageNumber;
	//獲得した報酬かどうか？
	public int isGetReward;
	//以前のステージかどうか？
	public int isFrontStage;
}

[System.Serializable]
public class PocketEvent
{
	//結果
	public int ret;
	//ステージのデータリスト
	public List<PocketEventStageData> stageData;
	//報酬のデータリスト
	public List<PocketEventRewardData> rewardData;
}
