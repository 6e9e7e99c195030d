using UnityEngine;

/// <summary>
///  芽のモード.
/// </summary>
public enum PlantMode {

	/// <summary>
	/// 芽なし.
	/// </summary>
	None,		

	/// <summary>
	/// 通常.
	/// </summary>
	eNormal,

	/// <summary>
	/// 芽の数が３種類.
	/// </summary>
	ePlantBaseCount3,		

	/// <summary>
	/// 芽の数が４種類.
	/// </summary>
	ePlantBaseCount4,		
}
