/*
 * Holds serializable records for animals, enemies and battle stages, with list wrappers that carry
 * a ret field. Animal stats are derived from the base fields. When ManagerTool.instanse is null,
 * they scale by the record's own _dataStar and _dataUpgrade and by tuning values in
 * ManagerCdn.instanse._cdnData. Otherwise they use the matching slot in
 * ManagerBlock.instanse._data. The pr field packs several two-digit values that the skill methods
 * read back. Enemy life and power are scaled by tool hard-mode percentages or by fixed star-try
 * multipliers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_AnimalCdn_
{
	public int ano;			//ani no
	public int op;			// item open flg 0=not 1=open
	public int or;			// order(list add order)
	public int cl;			// capture level
	public int gr;			// growth type
	public int sType;		// seed type 
	public int sCount;		// seed count
	public int sTime;		// seed time
	public int sPro;		// seed produce
	public int sProP;		// seed produce per
	public int sc;			// stock capacity
	public int hp;			// HP
	public int pr;			// Skill probability
    public int prP;			// Skill probability per
    public int pr2;			// Skill probability for carry bonus.
    public int prP2;			// Skill probability per for carry bonus.
	public int ne;			// next evolution ano
	public string naE;		// name
	public string naJ;		// name jp
	public int i1;			// item1
	public int ic1;			// item1 count
	public int i2;			// item2
	public int ic2;			// item2 count
	public int i3;			// item3
	public int ic3;			// item3 count
	public int i4;			// item4
	public int ic4;			// item4 count
	public int vegetableType;	// 野菜バトル向けのデータ。to_dailyvegedata.vegetable_typeで指定したものと一致するはず。
	public int cr;			// 殻にヒット回数
	/// <summary>
	/// Starts at 100 on a new instance, while the other numeric fields start at 0.
	/// </summary>
	public int he = 100;			// 出現度

	/// <summary>
	/// These two counters drive the stat methods outside tool mode, and GetAnimalCount returns
	/// _dataUpgrade.
	/// </summary>
	public int _dataUpgrade;	// アップグレードの回数
	public int _dataStar;	// 星の回数

	/// <summary>
	/// Compounds the count by the bup rate once per star, using 0.3 when ManagerCdn.instanse is
	/// null, and floors only at the end. For example, 10 with two stars at 0.3 goes 10, 13, 16.9
	/// and returns 16. Zero stars returns the input unchanged.
	/// </summary>
	private int getFruitCount(int in_value)
	{
		float rate = 0.3f;
		if (ManagerCdn.instanse != null)
		{
			rate = ManagerCdn.instanse._cdnData.bup;
		}
		float work = in_value;
		for (int i = 0; i < _dataStar; i++)
		{
			work += work * rate;
		}

		return Mathf.FloorToInt(work);
	}

	/// <summary>
	/// Index 0 to 3 selects ic1 to ic4; any other index returns 0.
	/// </summary>
	public int GetFruitCount(int in_index )
	{
		if( in_index == 0 )
		{
			return getFruitCount(ic1);
		}
		if (in_index == 1)
		{
			return getFruitCount(ic2);
		}
		if (in_index == 2)
		{
			return getFruitCount(ic3);
		}
		if (in_index == 3)
		{
			return getFruitCount(ic4);
		}
		return 0;
	}

	public int GetSeedTime()
	{
		return sTime * 60;
	}

	public string GetName()
	{
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			return naJ;
		}
		return naE;
	}

	public int GetAnimalCount()
	{
		return _dataUpgrade;
	}

	/// <summary>
	/// Outside tool mode, the upgrade count (raised to at least 1) minus 1 plus in_skip gives n. hp
	/// gains a sine-shaped bonus over n / bahp, with the ratio capped at 1, then 1 more for each
	/// step past bahp. So n = 30 with bahp 20 adds 10 on top of the bonus.
	/// </summary>
	public int GetLife( int in_skip = 0)
	{
		if ( ManagerTool.instanse == null)
		{
			int _count = _dataUpgrade;
			if (_count <= 0)
			{
				_count = 1;
			}
			int upStatePower = ManagerCdn.instanse._cdnData.bahp;
			int retCount = hp + (int)(hp * Mathf.Sin(Global.PI90 * Mathf.Min(1.0f, (_count - 1 + in_skip) / (float)upStatePower)));
			if (_count - 1 + in_skip > upStatePower)
			{
				retCount += (_count - 1 + in_skip) - upStatePower;
			}
			return retCount;
		}
		if (ano == 999)
		{
			return hp;
		}
		// Searches the first three slots; the last match wins, and no match leaves slot 0.
		int _index = 0;
		for (int i = 0; i < 3; i++)
		{
			if (ManagerBlock.instanse._data.animalIndex[i] == ano)
			{
				_index = i;
			}
		}

		int _count_ = ManagerBlock.instanse._data.animalCount[_index];

		float limitCount = 20.0f;

		// The sine ratio here is count - 1 over 20 and ignores in_skip; only the linear excess
		// adds in_skip, so a count of 26 with skip 0 adds 5.
		int toolRetCount = hp + (int)(hp * Mathf.Sin( Global.PI90 * Mathf.Min(1.0f, ((_count_ - 1) / limitCount))));
		if (_count_ - 1 + in_skip > limitCount)
		{
			toolRetCount += (_count_ - 1 + in_skip) - (int)limitCount;
		}
		return toolRetCount;
	}

	public int GetPower()
	{
		if (ManagerTool.instanse == null)
		{
			// Grows linearly by baa per star, then truncates: sc 50 with baa 0.2 and two stars
			// gives 70.
			return (int)(sc + sc * ManagerCdn.instanse._cdnData.baa * _dataStar);
		}
		if (ano == 999)
		{
			return sc;
		}
		int _index = 0;
		for (int i = 0; i < 3; i++)
		{
			if (ManagerBlock.instanse._data.animalIndex[i] == ano)
			{
				_index = i;
			}
		}
		// Adds 20 percent of sc per slot level: sc 50 at level 3 gives 80.
		int _value = (int)(sc + sc * .2f * ManagerBlock.instanse._data.animalLv[_index]);

		return _value;
	}

	public int GetPower(int in_count)
	{
		if (ano == 999)
		{
			return sc;
		}
		int _value = (int)(sc + sc * .2f * in_count);

		return _value;
	}



	public int GetCrackCount()
	{
		if (ano == 999)
		{
			return cr;
		}
		if (ManagerTool.instanse == null)
		{
			int _star = _dataStar;
			return cr + _star;
		}
		// Despite its name, _index holds the matched slot's level. With no match nothing is added,
		// unlike the life and power lookups, which fall back to slot 0.
		int _index = 0;
		for (int i = 0; i < 3; i++)
		{
			if (ManagerBlock.instanse._data.animalIndex[i] == ano)
			{
				_index = ManagerBlock.instanse._data.animalLv[i];
			}
		}
		return cr + _index;
	}

	public int GetCrackCount(int in_count)
	{
		if (ano == 999)
		{
			return cr;
		}
		return cr + in_count;
	}

    /// <summary>
    /// sortする時に使ってもらうmethodだぜ
    /// </summary>
    public static int CompareAnimalAno(Protocol_AnimalCdn_ a, Protocol_AnimalCdn_ b)
    {
        // Sorts ascending by ano when passed to List.Sort; equal keys may end up in any order
        // because that sort is not stable.
        return a.ano.CompareTo(b.ano);
    }

    /// <summary>
    /// sortする時に使ってもらうmethodだぜ
    /// </summary>
    public static int CompareAnimalGR(Protocol_AnimalCdn_ a, Protocol_AnimalCdn_ b)
    {
        return a.gr.CompareTo(b.gr);
    }

	/// <summary>
	/// pr packs decimal pairs: the lowest pair is the skill type, the next the count, the next the
	/// value, and the part from the millions up is read by the last two skill methods. For example,
	/// 12050302 gives type 2, count 3, value 5 and top 12.
	/// </summary>
	public AnimalSkill GetSkillType()
	{
		if (this.pr == 0)
			return AnimalSkill.NONE;
		else
			return (AnimalSkill)(this.pr % 100);
	}

	public int GetSkillCount()
	{
		int skillCount = this.pr % 10000 / 100;

		return skillCount;
	}

	public int GetSkillValue(AnimalSkill skillType, int in_starCount )
	{
		// Reads digits five and six of pr, and only HEAL adds the star count: 12050302 gives 5, or
		// 7 for HEAL with two stars.
		if (skillType == AnimalSkill.HEAL)
		{
			// 「回復の羽」の、回復パラメータ。
			// 動物の確率値と加算して、アイテムの回復値とする。
			return this.pr / 10000 % 100 + in_starCount;
		}
		else if (skillType == AnimalSkill.BONUS_CRACK)
		{
			// 通常の攻撃スキル
			return this.pr / 10000 % 100;
		}
		else if (skillType == AnimalSkill.FREEZE_ENEMY) // リーサルの場合
		{
			return this.pr / 10000 % 100;
		}
		else
		{
			return this.pr / 10000 % 100;
		}
	}

	public float GetSkillValueMaxCrackCountRate()
	{
		if(GetSkillType() == AnimalSkill.BONUS_CRACK)
		{
			// The arithmetic is done in integers before the float return, so the rate moves in
			// steps of 10: a top part of 12 gives 20.
			return pr / 1000000 * 10 - 100;
		}

		return 0;
	}

	public int GetIncTurnSkillWhichEnmeyCount()
	{
		if (GetSkillType() == AnimalSkill.FREEZE_ENEMY)
		{
			// Returns the part of pr from the millions up, for example 12 for 12050302.
			return pr / 1000000;
		}

		return 0;
	}

	public bool IsShinChanEventAnimal()
	{
		if (ano == 993 || ano == 994 || ano == 995)
		{
			return true;
		}
		return false;
	}

	public bool IsMarukoEventAnimal()
	{
		if (ano == 987 || ano == 988 || ano == 989)
		{
			return true;
		}
		return false;
	}
}

[System.Serializable]
public class Protocol_EnemyCdn
{
	public int ret;
	public int aniV;
	public List<Protocol_EnemyCdn_> data;
}

[System.Serializable]
public class Protocol_BattleCdn
{
	public int ret;
	public int battleListV;
	public List<Protocol_BattleCdn_> data;
}

[System.Serializable]
public class Protocol_BattleCdn_
{
	public int stage;		// stage no
	public int ret1;		// reward type
	public int rec1;		// reward count
	public int ret2;		// reward type
	public int rec2;		// reward count
	public int bot1;		// bonus reward type
	public int bot2;		// bonus reward type
	public int boc1;		// bonus reward count
	public int boc2;		// bonus reward count
	public int v = 1;
	public int c = 50;				// 出現度
}

[System.Serializable]
public class Protocol_BattleStage_
{
	public int sta;		// stage no
	public int rer;		// reward rate
	public int pcnt;		// progress
	public int ccnt;		// crack cnt
	public int ccnt2;		// crack cnt
	public int ex1;
	public int ex2;
}

[System.Serializable]
public class Protocol_BattleStage
{
	public int ret;
	public List<Protocol_BattleStage_> data;
}

[System.Serializable]
public class Protocol_AnimalCdn
{
	public int ret;
	public int aniV;
	public List<Protocol_AnimalCdn_> data;
}

[System.Serializable]
public class Protocol_EnemyCdn_
{
	public int inx;		// enemy no
	public int li;		// life
	public int po;		// power
	public int at;		// attack rate
	public int ex1;		// ex
	public int ex2;		// ex
	public int ex3;		// ex
	public int ex4;		// ex

	public int GetPower()
	{
		// Tool mode takes precedence over star-try mode. In hard mode the rate is a percentage, so
		// po 200 at rate 25 gives 250.
		if (ManagerTool.instanse != null)
		{
			if (ManagerBlock.instanse._data.toolHardMode)
			{
				return Mathf.FloorToInt(po + (po * ManagerBlock.instanse._data.toolHardModePowerRate * 0.01f));
			}
			else
			{
				return po;
			}
		}
		else if (ManagerBattle.instance != null && ManagerBattle.instance._starTryMode)
		{
			// Raises power by 10 percent and floors it: po 55 gives 60.
			return Mathf.FloorToInt( po * 1.1f);
		}
		return po;
	}

	public int GetLife()
	{
		if (ManagerTool.instanse != null)
		{
			if (ManagerBlock.instanse._data.toolHardMode)
			{
				return Mathf.FloorToInt(li + (li * ManagerBlock.instanse._data.toolHardModeHpRate * 0.01f));
			}
			else
			{
				return li;
			}
		}
		else if (ManagerBattle.instance != null && ManagerBattle.instance._starTryMode)
		{
			// Raises life by 20 percent and floors it: li 50 gives 60.
			return Mathf.FloorToInt(li * 1.2f);
		}

		return li;
	}
}
