using System.Collections.Generic;

/// <summary>
/// The profile of the player or of a friend: platform id and name, progress, flowers and stars,
/// ranking values and the chosen toy. The _temp fields are worked out on the client for the
/// ranking windows and are never sent.
/// </summary>
public class UserProfile
{
	public string _mid = string.Empty;
	public string _displayName = string.Empty;
	public string _photoURL = string.Empty;
	public string _message = string.Empty;

	public int _flower;
	public int _star;
	public int _stagePos;
	public int _area;
	public int _slot;
	public int _bestAnimal;
	public int _growTs;
	public int _raceScore;
	public int _lts;
	public int _msgOn;
	public int _weeknow;
	public int _weeklast;

	// The chosen toy: classChkBtn 1 shows toy idxSelectToy at level levSelectToy, 0 shows the
	// class image that follows the flower count.
	public int classChkBtn;
	public int idxSelectToy;
	public int levSelectToy;
	public int isProfilePopupView;

	public bool _event;
	public bool _tempMessage;
	public int _tempCloverTimer;
	public int _tempStarGrade;
	public int _tempRaceGrade;

	// Only the player's own profile fills these (ManagerData).
	public StageInfo[] _stageList;
	public List<StageInfo> _stageListEx = new List<StageInfo>();
	public List<StageInfo> _stageListEvent = new List<StageInfo>();

	/// <summary>
	/// The toy shown for this profile as (index, level). With the check off it is the class toy of
	/// the flower count at level 1; a stored index or level of 0 or less counts as 1.
	/// </summary>
	Pos GetShownToy()
	{
		if (classChkBtn == 0)
		{
			return new Pos(Global.GetClassByStar(_flower), 1);
		}
		return new Pos(System.Math.Max(1, idxSelectToy), System.Math.Max(1, levSelectToy));
	}

	/// <summary>
	/// The Resources path of the decoration texture: toys from 1000 up are bonus decorations, e.g.
	/// 1003 at level 2 is "World/BonusDeco/bonusdeco3_2"; lower ones are class images such as
	/// "World/Class/class007".
	/// </summary>
	public string GetDeco()
	{
		Pos toy = GetShownToy();
		if (toy.x >= 1000)
		{
			return "World/BonusDeco/bonusdeco" + (toy.x - 1000).ToString() + "_" + toy.y;
		}
		return "World/Class/class" + string.Format("{0:D3}", toy.x);
	}

	/// <summary>
	/// The title of the shown toy from the toy table (empty when the table has no such row).
	/// </summary>
	public string GetTitle()
	{
		Pos toy = GetShownToy();
		return MonoSingleton<ManagerData>.Instance.GetToyTitleName(toy.x, toy.y);
	}
}
