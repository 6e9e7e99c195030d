/// <summary>
/// Source codes with explicit values 1 through 11; default(GachaCodeType), 0, names no member.
/// </summary>
public enum GachaCodeType
{
	Gacha = 1,
	ChapterMission = 2,
	StageTutorial = 3,
	StampEvent = 4,
	FlagEvent = 5,
	AttendanceEvent = 6,
	FriendInvite = 7,
	BattleTutorial = 8,
	AnimalSummonTicket = 9,
	BingoClearReward = 10,
	PocketEvent = 11
}
