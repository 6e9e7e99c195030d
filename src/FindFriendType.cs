/// <summary>
/// Explicit values from zero to two.
/// </summary>
public enum FindFriendType 
{
	/// <summary>
	/// フレンドA.
	/// </summary>
	FriendA = 0,
	/// <summary>
	/// フレンドB.
	/// </summary>
	FriendB = 1,
	/// <summary>
	/// フレンドC.
	/// </summary>
	FriendC = 2,
}
