/*
 * Declares the command result callback, taking an int result, string data and int caching value,
 * and lists data load stages.
 */
using UnityEngine;


public delegate void CommandDelegate(int in_result,string in_data,int in_caching);

public enum DataLoadState
{
    eNone,
    eReady,         //起動時ロード処理
    eHSPLogin,      //HSPログイン
    eHSPFriendsData,//HSPフレンドのデータ
    eUserInfo,
    eUpdataData,    //起動時ロード処理
    eStageLoad,    //起動時ロード処理
}
