/*
 * Builds a JSON money-change log record and sends it as a Growthy custom event. Sending happens
 * only when the CDN config value is at least 1, Global._growthy and Global._online are set,
 * ManagerTool has no instance, and the app runs on Android or iOS. SendMoneyLogGrowthyData checks
 * those conditions, gets the payload from GetMoneyLogGrowthyData, tracks and flushes it, then
 * calls the optional callback.
 */
using UnityEngine;
using JsonFx.Json;
using Growthy;
using System.Collections.Generic;

public class ManagerGrowthy : MonoSingleton<ManagerGrowthy>
{
	OnSendMoneyGrowthyDataComplete OnDone;

	public ManagerGrowthy()
	{
    }
    protected override void Awake()
    {
        base.Awake();

        // Keeps the manager alive across scene loads so later scenes can still log through it.
        DontDestroyOnLoad(this);
    }

    public void Init()
    {
    }

	// < CUSTOM MONEY LOG EVENT > --------------------------------------------------
	public void SendMoneyLogGrowthyData(BuyMoneyType in_type,
	                                     int in_pmoney_c,
	                                     int in_fmoney_c,
	                                     int in_pmoney_a,
	                                     int in_fmoney_a,
	                                     string in_mrsn,
	                                     string in_mrsn_dtl = "",
	                                     string in_eventType = "",
										 OnSendMoneyGrowthyDataComplete onDone = null)
	{
		// All four conditions must hold; any single false one skips logging silently.
		if (ManagerCdn.instanse._cdnData.growthy >= 1
		    && Global._growthy
		    && Global._online
		    && ManagerTool.instanse == null)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				string logType = "MONEY";
				string logPayload = GetMoneyLogGrowthyData(in_type, in_pmoney_c, in_fmoney_c, in_pmoney_a, in_fmoney_a,
					in_mrsn, in_mrsn_dtl, in_eventType);

				Growthy.Growthy.trackCustomEvent(logPayload, logType);
				// Flushing right after tracking pushes each money event out without waiting for
				// other custom events to queue.
				Growthy.Growthy.flushCustomEvents();

				Debug.Log(logPayload);
			}
			else 
			{
			}
		}

		// The callback runs whether or not an event was tracked, so callers get it on every
		// platform and setting.
		if (onDone != null) onDone();
	}

	public string GetMoneyLogGrowthyData(BuyMoneyType type,
	                                   int in_pmoney_c,
	                                   int in_fmoney_c,
	                                   int in_pmoney_a,
	                                   int in_fmoney_a,
	                                   string in_mrsn,
	                                   string in_mrsn_dtl = "",
	                                   string in_eventType = "") 
	{
		string L_LOGTYPE = "MONEY";						// type str
		// Uses the enum's numeric value, so a BuyMoneyType with value 2 is logged as "2".
		string L_TAG = ((int)type).ToString();			// type num
		string L_MID = ManagerData.Instance._myProfile._mid; 					// user id
		string L_ULV = ManagerData.Instance.GetLastClearNormalStage().ToString();	    // user level
		string L_MRSN = in_mrsn;							// reason major
		string L_MRSN_DTL = in_mrsn_dtl;					// reason minor
		string L_EVT = in_eventType;						// event type

		int    L_PMONEY_C = in_pmoney_c;					// P change beffore
		int    L_FMONEY_C = in_fmoney_c;					// F change before
		int    L_PMONEY_A = in_pmoney_a;					// P change after
		int    L_FMONEY_A = in_fmoney_a;					// F change after

		// Server time as an eight-digit date, a space, and a six-digit 24-hour time.
		string L_CDT = Global.GetDateTime(Global.GetTime()).ToString("yyyyMMdd HHmmss"); ;    // current server time

		// The four money amounts stay ints and serialize as JSON numbers, and every other field is
		// a string.
		Dictionary<string, object> dic = new Dictionary<string, object>();		
		dic.Add("L_LOGTYPE", L_LOGTYPE);		
		dic.Add("L_TAG", L_TAG);				
		dic.Add("L_MID", L_MID);				
		dic.Add("L_ULV", L_ULV);				
		dic.Add("L_MRSN", L_MRSN);				
		dic.Add("L_MRSN_DTL", L_MRSN_DTL);		
		dic.Add("L_EVT", L_EVT);				
		dic.Add("L_PMONEY_C", L_PMONEY_C);		
		dic.Add("L_FMONEY_C", L_FMONEY_C);		
		dic.Add("L_PMONEY_A", L_PMONEY_A);		
		dic.Add("L_FMONEY_A", L_FMONEY_A);		
		dic.Add("L_CDT", L_CDT);

		string value = JsonWriter.Serialize(dic);
		
		return value;
	}
}
