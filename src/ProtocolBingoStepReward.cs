/*
 * Bingo step reward result: two reward flags and the granted rewards as type-value pairs, via
 * MoneyLogData.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProtocolBingoStepReward : MoneyLogData
{
	public int ret;
	public int isStepReward;
	public int isMaxReward;
	public List<BingoClearReward> ClearReward = new List<BingoClearReward>();
}
