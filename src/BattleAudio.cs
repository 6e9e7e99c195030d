
/// <summary>
/// New sounds must be added at the end, because any stored or mapped index shifts when members
/// move.
/// </summary>
public enum BattleAudio
{	
	// Animal
	// 動物の配置場所移動 横
	audioAnimalChangePosition1,
	// アニメーションが攻撃受けた場合
    audioAnimalHit,
    // アニメーション体破片投下（地面に落ちた場合）
    audioAnimalHit02,
    // アニメーション体破片投下（まだ落ちていなかった場合）
    audioAnimalHit03,
	// アニメーション死んだ場合
	audioAnimalDead,

	// Enemy
	audioBattleAtkEnemy,
	// 虫系：
	// 木系：
	// 骨系
	// 誰か系
	// ボス系
	audioBattleDecEnemyTurnCount,
	// 虫系：
	// 木系：
	// 骨系
	// 誰か系
	// ボス系
	audioBattleDecEnemyLastTurnCount,

	// 共通：
	// 動物の攻撃が始まる
	audioBattleReadyAnimal,
	// 動物の攻撃が始まる
	audioBattleReadyAnimal02,
	// 動物の攻撃が始まる
	audioBattleReadyAnimal03,
	audioAnimalLandAll,
	audioEndAtk,
	audioGetHp,
	audioGetSkillItem,
	// バトルステージロード
	audioFirstBattleStage,
	// バトルステージロード
	audioNextBattleStage,
	// バトルステージロード
	audioBossBattleStage,

	// オル系
	audioUseSkill,
	// 動物の攻撃が始まる以外にも鳴るけど動物。
	// この音出るとき、もしかしたらSE: Battle_Ready_Animal鳴らないかも？
	audioCreateReward,
	// BGM
	audioBattleBGM,
	// 撃破もどき audioBattleDead
	// B: Battle_Dead_Enemy 雑魚
	audioBattleEnemyDead,
	// 撃破もどき audioBattleDead
	// B: Battle_Dead_Boss   ボス
	audioBattleBossDead,
	// 動物復活 Animal_Revival
	audioAnimalRevival,
	// Battle_Clear_RewardBox
	audioBattleClearRewardBox,

	// 成長演出

	// comic飛ばしてきて衝撃音 1
	audioAnimalLevelUpFlyVeget,
	// 巨大化して光るやつ
	audioAnimalLevelUpMain,
	// 余韻
	audioAnimalLevelUpsub,

	// ひび割れ系
	audioAddAnimalCrack01,
	/// <summary>
	/// The five crack sounds are consecutive, so code may step through them with an offset from
	/// audioAddAnimalCrack01.
	/// </summary>
	audioAddAnimalCrack02,
	audioAddAnimalCrack03,
	audioAddAnimalCrack04,
	audioAddAnimalCrack05,

	// MAX系
	audioAddAnimalCrackMax,
	audioAddAnimalCrackMaxItem,

	// Battle
	// 花が咲く音
	audioFlower,

    //✽音チェック実施
    // ステージ 初回通過ボーナス 星取得 チェック結果：歯車（長音）
    audioItemCheck,
    // ステージ通過 チェック結果：突風（長音）
    audioStageCheck,
    // MAX HP　チェック結果：花火（長音）
    audioMaxCrack,
	// 名前
	audioDragonLevelUpTitle,
	// 総合取得数を増やす
	audioDragonLevelUpPower,
	// 報酬フライ中　新規
	audioGetRewardWing,
	// フライ終わり新規
	audioGetRewardItem,

	//SE: Battle_Create_Cherry  チェリー生成音
	audioCreateCherry,
	//SE: Aninal_Care_021_BuyCoinItem どら焼き購入音 Purchase of pancakes
	audioBuyCoinItem,
    // Battle準備BGM
    audioBattleReadyBgm,
	
	//重複
	// Animal_Level_Update_v2
	audioAnimalReCountDec,
};
