using UnityEngine;

/// <summary>
/// Implicit values from zero; Apple is the default, and inserting a member shifts every later one.
/// </summary>
public enum GrowthyItemType
{
	Apple,		//りんご.
	Score,		//スピードアップ.
	RandomItem,	//ランアイテム.
	LineBomb,	//ライン爆弾.
	DoubleBomb,	//傘爆弾.
	RainbowBomb,//レインボー爆弾.

	LineBomb_Bonus,
	DoubleBomb_Bonus,
	RainbowBomb_Bonus,

	HammerItem,		//ハンマー.
	ReplaceItem,	//退かす.
	RainbowStick,	//レインボーロウキュー.

	Continue,			//コンテニュー.
	LuckyContinue,		//ラッキーコンテニュー.
	
	Clover,	//クローバー.
	Free30MinClover,//フリー（３０分）クローバー.
	Free60MinClover,//フリー（６０分）クローバー.

	AdventureEnergy,	//冒険力.
	AdventureContinue,	//冒険コンテニュー.

	Heart,	//ハート
}
