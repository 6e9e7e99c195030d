using System.Collections.Generic;

/// <summary>
/// Orders friends for the flower (star) ranking, first place first: more flowers first; on equal
/// flowers the lower stage position first, as WindowRank places friends above the player; then by
/// mid so that the order does not change between sorts.
/// </summary>
public class GameStarComparer : IComparer<UserProfile>
{
	public int Compare(UserProfile a, UserProfile b)
	{
		if (a._flower != b._flower)
		{
			return b._flower.CompareTo(a._flower);
		}
		if (a._stagePos != b._stagePos)
		{
			return a._stagePos.CompareTo(b._stagePos);
		}
		return string.CompareOrdinal(a._mid, b._mid);
	}
}
