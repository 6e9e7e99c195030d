// イベント面.
public enum EventStageType
{
	/// <summary>
	/// Explicit values, so members can be reordered without changing stored numbers.
	/// </summary>
	eNormal = 0,			// 通常面.

	eBrown = 1,			// ブラウン.
	eHimura = 2,			// ひまわり.
	eEventCat = 3,
	eShinChan = 4,
	eHalloween = 5,		// ハロウィン.
	eMaruko = 6,			// まる子.
	eXmax = 7,			// エックス.

	eNewYear = 8,		//２０１４年賀.
	eValentinesDay = 9,	//バレンタイン
	eBonoBono = 10,		//ぼのぼの.
	eWhiteDay = 11,		//ホワイトデー
	eFoolDay = 12,		//エイプリルフール
	eRascal = 13,			//ラッカル.
	eWaterMelon = 14,		//スイカ.
	eMidori = 15,			//みどり.
	eSnoopy = 16,			//スヌーピー.
	eFunasyyi = 17,		//ふなっしー
	eNone = eNormal,
}
