/*
 * Holds a before-and-after snapshot of seven counters, with the before values in the b-prefixed
 * fields. It reports each change as after minus before, and tells whether any counter in a group
 * changed.
 */
using UnityEngine;

public class MoneyLogData{
	//変化前も残しておく
	//Before
	public int bWing;
	public int bClover;
	public int bpcoin;
	public int bfrcoin;
	public int bpjewel;
	public int bfrjewel;
	public int bfp;
	//After
	public int aWing;
	public int aClover;
	public int pcoin;
	public int frcoin;
	public int pjewel;
	public int frjewel;
	public int afp;

	/// <summary>
	/// The result is positive when the count rose: bpjewel 10 and pjewel 25 give 15.
	/// </summary>
	public int GetPJewelDifference(){
		return pjewel - bpjewel;
	}

	public int GetFrJewelDifference(){
		return frjewel - bfrjewel;
	}

	public int GetPCoinDifference(){
		return pcoin - bpcoin;
	}

	public int GetFrCoinDifference(){
		return frcoin - bfrcoin;
	}

	public int GetCloverDifference(){
		return aClover - bClover;
	}

	public int GetWingDifference(){
		return aWing - bWing;
	}

	public int GetFpDifference(){
		return afp - bfp;
	}

	//差分を持っているかどうか
	public bool IsDifferenceJewel(){
		// Each counter is compared separately, so pjewel +5 with frjewel -5 still returns true
		// even though the summed change is zero.
		if(pjewel != bpjewel || frjewel != bfrjewel ){
			return true;
		}
		return false;
	}
	public bool IsDifferenceCoin(){
		if(pcoin != bpcoin || frcoin != bfrcoin ){
			return true;
		}
		return false;
	}
	public bool IsDifferenceClover(){
		if(bClover != aClover){
			return true;
		}
		return false;
	}
	public bool IsDifferenceWing(){
		if(bWing != aWing){
			return true;
		}
		return false;
	}
	public bool IsDifferenceFP(){
		if(bfp != afp){
			return true;
		}
		return false;
	}
}
