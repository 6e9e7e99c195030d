/// <summary>
/// The player's saved result for one stage: stage number, extra-stage index, chapter, stars, best
/// score and the progress of the stage mission.
/// </summary>
public class StageInfo
{
	public int _index;
	public int _indexEx;
	public int _cIndex;
	public int _star;
	public int _score;
	public int _missionProg1;
	public int _missionProg2;
	public int _missionTs;
}
