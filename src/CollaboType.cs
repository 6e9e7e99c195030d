/// <summary>
/// None comes first so that a zero value means no collaboration.
/// </summary>
public enum CollaboType
{
    // 0.通常
    None,
    // 1.スヌーピー
    Snoopy,
    // 2.コラボ
    Funassyi,
}
