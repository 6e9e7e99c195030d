/*
 * Wraps the per-chapter text list that WindowChapter deserializes from JSON and indexes by
 * zero-based chapter.
 */
using System.Collections.Generic;

public class StringChapterMisson
{
	public List<StringChapterMission_> _data;

	public StringChapterMisson()
	{
	}
}
