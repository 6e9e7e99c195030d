
/// <summary>
/// Names the animal skills; NONE, value zero, is the default.
/// </summary>
public enum AnimalSkill
{
    NONE,
    HEAL,
    BONUS_CRACK,
    FREEZE_ENEMY,
};
