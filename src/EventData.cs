using System;

/// <summary>
/// Bit flags that are combined with OR; All sets every bit, including bits that have no named
/// member.
/// </summary>
[Flags]
public enum EventData
{
	/// <summary>
	/// 何もない.
	/// </summary>
	None  = 0,

	/// <summary>
	/// ステージ画面イベント表示.
	/// </summary>
	FlowerEvent = 1 << 0,
	/// <summary>
	/// 送りメッセージ表示（クローバー）.
	/// </summary>
	FlowerEventClover = 1 << 1,
	/// <summary>
	/// 送りメッセージ表示（チェリー）.
	/// </summary>
	FlowerEventCherry = 1 << 2,
	/// <summary>
	/// 送りメッセージ表示（ジュエル）.
	/// </summary>
	FlowerEventDiamond = 1 << 3,
	
	/// <summary>
	/// アイテムパック表示（ステージ画面）.
	/// </summary>
	ItemPackType1 = 1 << 4,
	/// <summary>
	/// アイテムパック表示（ワールド画面）.
	/// </summary>
	ItemPackType2 = 1 << 5,

	/// <summary>
	/// フラグイベントのサーバーデータ取得済み.
	/// </summary>
	ItemPackVer1 = 1 << 6,
	/// <summary>
	/// フラグイベントの画像データ取得済み.
	/// </summary>
	ItemPackVer2 = 1 << 7,

	/// <summary>
	/// すべて.
	/// </summary>
	All = int.MaxValue,
}
