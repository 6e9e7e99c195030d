/*
 * Mission stamp responses: two records with identical fields carry a sticker id, target and user
 * values, and a completion flag; a third holds ret and stampStatus.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_MissionStamp
{
	public int ret;
	public int stickerEventTargetValue;
	public int stickerEventUserValue;
	public int isCompleteMissionStamp;
	public string stickerId;
}

[System.Serializable]
public class Protocol_MissionStampEvent
{
    public int ret;
    public int stickerEventTargetValue;
    public int stickerEventUserValue;
    public int isCompleteMissionStamp;
    public string stickerId;
}


[System.Serializable]
public class Protocol_GetMissionStampReward
{
	public int ret;
	public int stampStatus;
}
