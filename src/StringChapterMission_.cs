/// <summary>
/// Holds one chapter's display text, read from JSON inside StringChapterMisson.
/// </summary>
public class StringChapterMission_
{
	public string chapter;

	public string title;

	public string subTitle;

	public string clearMessage;

	public StringChapterMission_()
	{
	}
}
