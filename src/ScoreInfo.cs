/// <summary>
/// A ranking score entry. ManagerData keeps a list of them; nothing reads an entry yet.
/// </summary>
public class ScoreInfo
{
}
