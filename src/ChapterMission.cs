/// <summary>
/// Holds one chapter's mission settings and progress, and rebuilds per-chapter progress totals from
/// the player's stage records.
/// </summary>
[System.Serializable]
public class ChapterMission
{
	/**챕터 상태*/
	public ChapterState _state;	
	/**미션 조건 수*/
	public int _missionTargetCount = 0;
	/**미션 타입*/
	public ChapterMissionType _missionType = ChapterMissionType.eNone;
	/**미션 상태*/
	public ChapterMissionState _missionState;
	/**미션 진행0 현재 쌓은 수치 획득 진행 수*/
	public int _missionProg1 = 0;
	/**미션 진행1 현재 쌓은 수치 플레이 진행 수*/
	public int _missionProg2 = 0;

	/// <summary>
	/// Total of _missionProg1 over this chapter's stages in both profile stage lists, rebuilt by
	/// RefleshStageProg.
	/// </summary>
	public int _allStageMissionPog1 = 0;
	
	public int _allStageMissionPog2 = 0;
	/**리워드 상자*/
	public ChapterMissionReward _rewardType = ChapterMissionReward.eCherry;	
	public int _rewardCount = 1;

	public int _needFP = 1;

    public int _needFlower = 15;

    /// <summary>
    /// Resets every chapter's totals first so repeated calls do not double-count. Then adds each
    /// stage's positive progress to the chapter at _cIndex - 1, so chapter 1 is element 0.
    /// </summary>
    public static void RefleshStageProg()
    {
        foreach(ChapterMission c in ManagerData.Instance._chapterMissionData)
        {
            c._allStageMissionPog1 = 0;
            c._allStageMissionPog2 = 0;
        }

        foreach(StageInfo sinfo in ManagerData.Instance._myProfile._stageList)
        {
            // A null entry ends the scan of this list; entries after it are not counted.
            if(sinfo == null)
                break;

            if(sinfo._missionProg1 > 0)
                ManagerData.Instance._chapterMissionData[sinfo._cIndex - 1]._allStageMissionPog1 += sinfo._missionProg1;

            if(sinfo._missionProg2 > 0)
                ManagerData.Instance._chapterMissionData[sinfo._cIndex - 1]._allStageMissionPog2 += sinfo._missionProg2;
        }

        // Stages in _stageListEx add to the same chapter totals.
        foreach (StageInfo sinfo in ManagerData.Instance._myProfile._stageListEx)
        {
            if (sinfo == null)
                break;

            if (sinfo._missionProg1 > 0)
                ManagerData.Instance._chapterMissionData[sinfo._cIndex - 1]._allStageMissionPog1 += sinfo._missionProg1;

            if (sinfo._missionProg2 > 0)
                ManagerData.Instance._chapterMissionData[sinfo._cIndex - 1]._allStageMissionPog2 += sinfo._missionProg2;
        }
    }
}
