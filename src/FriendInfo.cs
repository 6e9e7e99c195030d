/*
 * Serializable friend info response with five slot values, avs, the friend's toy list, and profile
 * animals given as ano and step pairs.
 */
using UnityEngine;
using JsonFx.Json;

// フレンド情報プロトコル
[System.Serializable]
public class Protocol_FriendInfo
{
    public int ret;
    public int slot1;
    public int slot2;
    public int slot3;
    public int slot4;
    public int slot5;
    public int avs;
    public System.Collections.Generic.List<Protocol_ToyList_> toyList;
    public System.Collections.Generic.List<ProtocolProfileAnimalList> aniList;
}

public class ProtocolProfileAnimalList
{
    public int ano;
    public int step;
}
