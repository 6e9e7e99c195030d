/// <summary>
/// Enumerates bingo chapter, item, reward, stage and overall states, plus chapter types. Each
/// starts at zero, so an unset field holds its first listed member, such as NONE or START.
/// </summary>
public enum BingoChapterItemState
{
    NONE,
    OPEN,
    HALF_PROGRESS,
    ALL_CLEAR,
}
public enum BingoChapterState
{
    START,
    PLAY,
    END,
}

public enum BingoRewardType
{
    ANIMAL,
    CLOVER,
    CHERRY,
    DIAMOND,
    APPLE,
    LINE_BOMB,
    DOUBLE_BOMB,
    RAINBOW_BOMB,
    SCORE_UP,
    ANIMAL_SUMMON_TYPE01,
    ANIMAL_SUMMON_TYPE02,
    ANIMAL_SUMMON_TYPE03,
    POKOGORO,
    ITEM_DECO,
    BIG_ITEM_X3,
    BIG_ITEM_STAR_X3,
    EVENT_ITEM,
    BRIDGE_TILE_CLEAR,
    /// <summary>
    /// An alias with value zero, so it compares equal to ANIMAL.
    /// </summary>
    ITEM_ANIMAL = ANIMAL,
}

public enum BingoStageState
{
    NONE_CLEAR_STAGE,
    CLEAR_STAGE,
    SELECT_STAGE,
    LUCKY_STAGE,
    START_STAGE,
}
public enum BingoState
{
    NONE,
    //クリア条件を満たした
    CLEAR,
    //クリアしたアイテムを全て取得した
    COMPLETE,
}
public enum BingoChapterType
{
    // 0.通常
    NONE,
    // 1.スタンダード
    NORMAL,
    // 2.コラボ
    COLLABORTATION,
}
