/// <summary>
/// Values run from eNone at zero up to eSpecial3 at five.
/// </summary>
public enum EUnitUnitStoneType
{
	/// <summary>
	/// 無し.
	/// </summary>
	eNone,
	/// <summary>
	/// ノーマル.
	/// </summary>
	eNormal,
	/// <summary>
	/// 割れ石.
	/// </summary>
	eCrack,
	/// <summary>
	/// 特殊石1.
	/// </summary>
	eSpecial1,
	/// <summary>
	/// 特殊石2.
	/// </summary>
	eSpecial2,
	/// <summary>
	/// 特殊石3.
	/// </summary>
	eSpecial3,
}
