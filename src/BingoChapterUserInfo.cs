/*
 * Serializable bingo progress: a wrapper with ret and lastestPlayChapter holds one entry per
 * chapter, each with reward flags, a step and lists of current and cleared stage indexes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProtocolBingoChapterUserInfo
{
	public int ret;
	public int lastestPlayChapter;
	public List<BingoChapterUserInfo> BingoChapterUserInfo = new List<BingoChapterUserInfo>();
}

[Serializable]
public class BingoChapterUserInfo
{
	public int index;
	public int isStepReward;
	public int isMaxReward;
	public int currentBingoStep;
	public List<BingoCurrentStage> CurrentStage = new List<BingoCurrentStage>();
	public List<BingoClearStage> ClearStage = new List<BingoClearStage>();
}

[Serializable]
public class BingoCurrentStage
{
	public int index;
}

[Serializable]
public class BingoClearStage
{
	public int index;
}
