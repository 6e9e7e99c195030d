using UnityEngine;

/// <summary>
///  植木の種類を識別.
/// </summary>
public enum PlantType
{
	/// <summary>
	/// eNone is zero and the default, meaning no plant.
	/// </summary>
	eNone		, // なし.
	
	eApple		, // リンゴ(通常).
	eLineBomb	, // ライン爆弾.
	eBomb		, // 傘爆弾.
	eRainbow	, // レインボー爆弾.

	eCherry		, // チェリー.
    eJewel      , // ジュエル
	eClover		, // クローバー
	Apple = eApple,
	Line = eLineBomb,
	Bomb = eBomb,
	Rainbow = eRainbow,
	Clover = eClover,
}
