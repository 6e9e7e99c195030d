/*
 * Bingo stage clear result with currency and flow values, clear and lucky rewards as type-value
 * pairs, and current and cleared stage index lists, all empty on a new instance.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProtocolBingoClear : MoneyLogData
{
	public int ret;
	public int clover;
	public int coin;
	public int jewel;
	public int flow;
	public List<BingoClearReward> ClearReward = new List<BingoClearReward>();
	public List<BingoClearReward> LuckyReward = new List<BingoClearReward>();
	public List<BingoCurrentStage> CurrentStage = new List<BingoCurrentStage>();
	public List<BingoClearStage> ClearStage = new List<BingoClearStage>();
}

[Serializable]
public class BingoClearReward
{
	public int type;
	public int value;
}
