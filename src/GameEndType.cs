/// <summary>
/// Values start at one, so the default zero matches no member.
/// </summary>
public enum GameEndType
{
	eNormal = 1,	//ゲーム終了
	eGiveUp = 2,	//やめる
	eTutorialEnd = 3,	//チュートリアルの為デフォではない
}
