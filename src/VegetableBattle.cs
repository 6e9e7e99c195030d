/*
 * Vegetable battle records: a clear result with coin, clear and next play times and item counts;
 * start and stage timing records; and upgrade tables. The tables group by tableType, then by
 * vegetType, each with a list of int counts, and the wrapper's version starts at 1.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

[System.Serializable]
public class ProtocolClearVegetableStage : MoneyLogData
{
	public int ret;
	public int coin;
	public int clearTime;
	public int nextPlayTime;
	public int i1;
	public int i2;
	public int i3;
	public int i4;
}

[System.Serializable]
public class ProtocolVegetableStage
{
	public int clearTime;
	public int nextPlayTime;
}

[System.Serializable]
public class ProtocolStartVegetableStage
{
	public int nextPlayTime;
}

[System.Serializable]
public class ProtocolAnimalUpgradeTables
{
	public int ret;
	public List<ProtocolAnimalUpgradeTable> data;
	public int version = 1;
}

[System.Serializable]
public class ProtocolAnimalUpgradeTable
{
	//tableType
	public int tableType;
	public List<ProtocolAnimalUpgradeData> vegetData;
}

[System.Serializable]
public class ProtocolAnimalUpgradeData
{
	//vegetType
	public int vegetType;
	//count
	public List<int> count;
}
