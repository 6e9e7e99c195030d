/// <summary>
/// これクリアしたらステージスキップできるし、ミッションスタンプゲットだよ.
/// </summary>
public enum MissionType
{
	/// <summary>
	/// eNone is zero, the default, meaning no mission.
	/// </summary>
	eNone = 0,
	
	/// <summary>
	/// 全ステージスター獲得.
	/// </summary>
	eAllStageClear = 1,
	
	/// <summary>
	/// 習得スターの数で決める.
	/// </summary>
	eStarPerfect = 2,	
	
	/// <summary>
	/// ミッションで必要なスターの数を決める.
	/// </summary>
	eStarCount = 3,
}
