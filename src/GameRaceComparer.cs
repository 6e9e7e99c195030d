using System.Collections.Generic;

/// <summary>
/// Orders friends for the weekly race ranking, first place first: higher race score first, then
/// the flower ranking's order (more flowers, then the lower stage position), as WindowRacing places
/// friends above the player; then by mid so that the order does not change between sorts.
/// </summary>
public class GameRaceComparer : IComparer<UserProfile>
{
	GameStarComparer _starComparer = new GameStarComparer();

	public int Compare(UserProfile a, UserProfile b)
	{
		if (a._raceScore != b._raceScore)
		{
			return b._raceScore.CompareTo(a._raceScore);
		}
		return _starComparer.Compare(a, b);
	}
}
