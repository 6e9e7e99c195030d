using System;

/// <summary>
/// フラワーイベントの種類.
/// </summary>
[Flags]
public enum FlowerEvent 
{
	/// <summary>
	/// フラワーイベント名 03.
	/// </summary>
	Event03 = 0,
	/// <summary>
	/// フラワーイベント名 02
	/// </summary>
	Event02 = 1 << 0,
	/// <summary>
	/// フラワーイベント名 01
	/// </summary>
	Event01 = 1 << 1,

	/// <summary>
	/// イベント中かどうか.
	/// </summary>
	IsOn	= 1 << 2,
}
