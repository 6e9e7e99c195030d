using UnityEngine;

/// <summary>
/// Marks a cell where new slimes appear (ManagerBlock.CreateNextSlime); type 2 makes apple slimes.
/// </summary>
public class SlimeStart : MonoBehaviour {

	[System.NonSerialized] public int _slimeStartType;

	void OnDestroy()
	{
		if(ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listSlimeStart.Remove(this);
		}
	}
}
