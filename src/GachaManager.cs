/*
 * Grants summoned animals to the player, either locally for rewards and events or through a server
 * gacha request whose reply is parsed in CommandDelegate_SummonN. Each successful path raises an
 * animal's _dataUpgrade in the ManagerCdn animal list, then reports through the shared OnDone
 * callback where one is given and sends a growthy log. The callback is kept in a field, which is
 * how AnimalSummon and UseAnimalTicket pass it to the reply handler, and every later call that
 * takes a callback replaces it. An event-change animal whose upgrade is still zero is swapped for
 * its counterpart before the upgrade.
 */
using UnityEngine;
using System;

public class GachaManager : MonoSingleton<GachaManager>
{
    private const string COMMAND_SUMMON = "getAnin.php";
    private const string COMMAND_ANIMAL_TICKET = "getAnimalTicket.php";

    /// <summary>
    /// Sent to the server as its integer value, so NORMAL is 1 and PREMIUM is 2.
    /// </summary>
    public enum Type
    {
        NONE = 0,
        NORMAL,
        PREMIUM,
    }

    /// <summary>
    /// Every name except FAIL has the value 0, so eSuccess, Complete, COMPLETE, START and eDone all
    /// compare equal to SUCCESS, and only FAIL (1) differs.
    /// </summary>
    public enum GachaState
    {
        SUCCESS = 0,
        FAIL,
        eSuccess = SUCCESS,
        Complete = SUCCESS,
        COMPLETE = SUCCESS,
        START = SUCCESS,
        eDone = SUCCESS,
    }

    protected override void Awake()
    {
        base.Awake();
        // Keeps this manager, and the callback held in OnDone, alive across scene loads.
        DontDestroyOnLoad(this);
    }
    
    /// <summary>
    /// Callback for the most recent summon request. Each call that takes one overwrites it, so a
    /// reply that arrives after a newer request invokes the newer callback.
    /// </summary>
    private OnDoneAnimalSummon OnDone = null;

    /// <summary>
    /// Grants a chapter mission animal. If the slot is empty (_slot below 1), the animal goes into
    /// it and into the proto user list: an existing entry with that ano gets its upg raised, an
    /// empty list gets a new entry with upg 1, and a non-empty list with no match is left
    /// unchanged. The CDN upgrade count is raised in every case.
    /// </summary>
    public void LocalSummonChapterMissionreward(int ano, OnDoneAnimalSummon onDone)
    {
        OnDone = onDone;
        if (ManagerData.Instance._myProfile._slot < 1)
        {
            ManagerData.Instance._myProfile._slot = ano;
            Global.SetSlot(0, ano);

            if (0 < ManagerData.Instance._protoUser.ani.Count)
            {
                for (int i = 0; i < ManagerData.Instance._protoUser.ani.Count; i++)
                {
                    if (ManagerData.Instance._protoUser.ani[i].ano == ano)
                    {
                        ManagerData.Instance._protoUser.ani[i].upg++;
                        break;
                    }
                }
            }
            else
            {
                Protocol_AnimalList_ data = new Protocol_AnimalList_();
                data.ano = ano;
                data.prog = 0;
                data.step = 0;
                data.upg = 1;
                ManagerData.Instance._protoUser.ani.Add(data);
            }
        }

        // Raises the upgrade of the first CDN entry with this ano. If no entry matches, nothing
        // changes.
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == ano)
            {
                ManagerCdn.instanse._animals.data[i]._dataUpgrade += 1;
                break;
            }
        }

        // This path has no failure branch, so it reports SUCCESS.
        if (OnDone != null)
        {
            OnDone.Invoke(GachaState.SUCCESS, ano);
        }

        ManagerData.Instance.SendGachaLogGrowthyData(GachaCodeType.ChapterMission, ano);
    }

    /// <summary>
    /// Grants a friend invite animal. It bumps the animal's CDN upgrade and makes it the best
    /// animal when its gr beats the current best's gr. If no slot is occupied, it also starts
    /// growing the animal.
    /// </summary>
    public void LocalSummonFriendInviteReward(int ano)
    {
        int curIndex = -1;
        int getAnimalGr = 0;
        int bestAnimalGr = 0;

        //get Index
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == ano)
            {
                curIndex = i;
                break;
            }
        }

        //Get Best animal Gr
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            // If _bestAnimal matches no entry, bestAnimalGr stays 0, so any animal with a positive
            // gr becomes the best.
            if (ManagerCdn.instanse._animals.data[i].ano == ManagerData.Instance._myProfile._bestAnimal)
            {
                bestAnimalGr = ManagerCdn.instanse._animals.data[i].gr;
                break;
            }
        }
        //Upgrade
        ManagerCdn.instanse._animals.data[curIndex]._dataUpgrade += 1;
        getAnimalGr = ManagerCdn.instanse._animals.data[curIndex].gr;

        //Global.BestAnimal Save
        if (getAnimalGr > bestAnimalGr)
        {
            // The comparison is strict. With a current best of gr 3, a new gr 3 leaves the best
            // unchanged, while gr 4 replaces it.
            ManagerData.Instance._myProfile._bestAnimal = ano;
        }

        if (ManagerData.Instance._myProfile._slot > 0)
        {
        }
        else
        {
            // Reached only when _slot is 0 or less. The growth end is the seed time plus the
            // current time, e.g. GetSeedTime 3600 at GetTime 1000 gives 4600. The slot then takes
            // this animal, and every animal state is refreshed.
            ManagerData.Instance._myProfile._growTs = ManagerCdn.instanse._animals.data[curIndex].GetSeedTime() + Global.GetTime();
            ManagerData.Instance._myProfile._slot = ano;
            AnimalState.ChangeAll();
        }

        ManagerData.Instance.SendGachaLogGrowthyData(GachaCodeType.FriendInvite, ano);
    }

    /// <summary>
    /// Local summon for flag events, with no callback. When IsEventChangeAnimal(ano, 0) holds and
    /// the animal's upgrade is still 0, EventChangeAnimal runs and the upgrade goes to the
    /// counterpart from GetEventChangeAnimal; otherwise the animal itself is upgraded. The log
    /// receives the resulting ano.
    /// </summary>
    public void LocalAnimalSummon(int ano)
    {
        if (ManagerData.Instance.IsEventChangeAnimal(ano, 0))
        {
            int curIndex = ManagerData.Instance.GetAnimalIndex(ano);

            if (ManagerData.Instance.GetAnimalDataUpgrade(ano) == 0)
            {
                ManagerData.Instance.EventChangeAnimal(ano);

                ano = ManagerData.Instance.GetEventChangeAnimal(ano);
                int changeIndex = ManagerData.Instance.GetAnimalIndex(ano);

                ManagerCdn.instanse._animals.data[changeIndex]._dataUpgrade += 1;
            }
            else
            {
                ManagerCdn.instanse._animals.data[curIndex]._dataUpgrade += 1;
            }
        }
        else
        {
            for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
            {
                if (ManagerCdn.instanse._animals.data[i].ano == ano)
                {
                    ManagerCdn.instanse._animals.data[i]._dataUpgrade += 1;
                    break;
                }
            }
        }

        ManagerData.Instance.SendGachaLogGrowthyData(GachaCodeType.FlagEvent, ano);
    }

    /// <summary>
    /// Makes the same grant as the flag-event overload. It also stores onDone, reports SUCCESS with
    /// the possibly substituted ano, and logs under the given gachaType.
    /// </summary>
    public void LocalAnimalSummon(int ano, OnDoneAnimalSummon onDone, GachaCodeType gachaType)
    {
        OnDone = onDone;

        if (ManagerData.Instance.IsEventChangeAnimal(ano, 0))
        {
            int curIndex = ManagerData.Instance.GetAnimalIndex(ano);

            if (ManagerData.Instance.GetAnimalDataUpgrade(ano) == 0)
            {
                ManagerData.Instance.EventChangeAnimal(ano);

                // ano is replaced here, so the callback and log below receive the counterpart, not
                // the requested animal.
                ano = ManagerData.Instance.GetEventChangeAnimal(ano);
                int changeIndex = ManagerData.Instance.GetAnimalIndex(ano);

                ManagerCdn.instanse._animals.data[changeIndex]._dataUpgrade += 1;
            }
            else
            {
                ManagerCdn.instanse._animals.data[curIndex]._dataUpgrade += 1;
            }
        }
        else
        {
            for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
            {
                if (ManagerCdn.instanse._animals.data[i].ano == ano)
                {
                    ManagerCdn.instanse._animals.data[i]._dataUpgrade += 1;
                    break;
                }
            }
        }

        if (OnDone != null)
        {
            OnDone.Invoke(GachaState.SUCCESS, ano);
        }

        ManagerData.Instance.SendGachaLogGrowthyData(gachaType, ano);
    }

    /// <summary>
    /// Asks the server for a gacha roll. The payload is a comma-prefixed list: a tutorial roll with
    /// PREMIUM gives ",1,2". The reply goes to CommandDelegate_SummonN.
    /// </summary>
    public void AnimalSummon(bool isTutorialGacha, Type type, OnDoneAnimalSummon onDone)
    {
        OnDone = onDone;

        string data = string.Empty;
        data += "," + Convert.ToInt32(isTutorialGacha);
        data += "," + (int)type;
        ManagerCommand.instanse.AddCommend(COMMAND_SUMMON, data, CommandDelegate_SummonN, 0.5f);
    }

    /// <summary>
    /// Server summon with a ticket; ticket 15 sends ",15". It shares CommandDelegate_SummonN and
    /// the OnDone field with AnimalSummon.
    /// </summary>
    public void UseAnimalTicket(int ticketId, OnDoneAnimalSummon onDone)
    {
        OnDone = onDone;

        string data = "," + ticketId.ToString();
        ManagerCommand.instanse.AddCommend(COMMAND_ANIMAL_TICKET, data, CommandDelegate_SummonN, 0.5f);
    }

    /// <summary>
    /// Handles the summon reply. Only in_result 1 is processed; any other result changes no state
    /// and never calls OnDone. The server's coin and jewel totals overwrite the local ones before
    /// the animal is granted.
    /// </summary>
    private void CommandDelegate_SummonN(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            Protocol_SummonN result = JsonFx.Json.JsonReader.Deserialize<Protocol_SummonN>(in_data);
            Global._cherry = result.coin;
            Global._jewel = result.jewel;
            int ano = result.ano;

            if (ManagerData.Instance.IsEventChangeAnimal(ano, 0))
            {
                int curIndex = ManagerData.Instance.GetAnimalIndex(ano);

                if (ManagerData.Instance.GetAnimalDataUpgrade(ano) == 0)
                {
                    ManagerData.Instance.EventChangeAnimal(ano);

                    ano = ManagerData.Instance.GetEventChangeAnimal(ano);
                    int changeIndex = ManagerData.Instance.GetAnimalIndex(ano);

                    ManagerCdn.instanse._animals.data[changeIndex]._dataUpgrade += 1;
                }
                else
                {
                    ManagerCdn.instanse._animals.data[curIndex]._dataUpgrade += 1;
                }
            }
            else
            {
                for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
                {
                    if (ManagerCdn.instanse._animals.data[i].ano == ano)
                    {
                        ManagerCdn.instanse._animals.data[i]._dataUpgrade += 1;
                        break;
                    }
                }
            }

            // WindowSummon._indexAnimal is set only for state 0, but OnDone below still runs for
            // FAIL, with the state cast from the reply.
            if (result.gachaState == (int)GachaState.SUCCESS)
            {
                WindowSummon._indexAnimal = ano;
            }

            if (OnDone != null)
            {
                OnDone.Invoke((GachaState)result.gachaState, ano);
            }

            // The best animal is taken straight from the server's banimal, not from a local gr
            // comparison.
            ManagerData.Instance._myProfile._bestAnimal = result.banimal;
            // This log uses result.ano, the server's animal, even when ano was swapped for an
            // event counterpart above.
            ManagerData.Instance.SendGachaLogGrowthyData(GachaCodeType.Gacha, result.ano);
            // User info is sent once if either currency changed. Each changed currency then gets
            // its own money log with its paid and free differences and the new totals.
            if (result.IsDifferenceCoin() || result.IsDifferenceJewel())
            {
                ManagerData.Instance.SendUserInfoGrowthyData(result);
            }
            if (result.IsDifferenceCoin())
            {
                ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, result.GetPCoinDifference(), result.GetFrCoinDifference(), result.pcoin, result.frcoin, "U009", result.ano.ToString());
            }
            if (result.IsDifferenceJewel())
            {
                ManagerGrowthy.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, result.GetPJewelDifference(), result.GetFrJewelDifference(), result.pjewel, result.frjewel, "U009", result.ano.ToString());
            }
        }
    }
}
