using UnityEngine;

/// <summary>
/// Hands the player's registration, purchases, clears and invites on to the outside tracking
/// and ad SDKs. Those SDKs are not part of the game, so each event ends here.
/// ManagerData instantiates it from _objThridParty after the SDK sign-in starts.
/// </summary>
public class ThirdPartyManager : MonoBehaviour
{
	/***************************************************/
	public static ThirdPartyManager instance = null;
	/***************************************************/

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Registration()
	{
	}

	public void OnPurchase(string price)
	{
	}

	public void OnPurchaseComplete()
	{
	}

	/// <summary>
	/// stage: the stage position, or (tower + 1) * 1000 + stage for a battle (adventure) stage.
	/// </summary>
	public void OnStageAndAdventureClear(int stage, bool adventure)
	{
	}

	public void OnInvitenUserCount(int count)
	{
	}
}
