/*
 * Saves and restores a set of score values held in ManagerBlock.instanse._data. ScoreDataBack
 * copies all 23 values into private fields, and ReturnScoreData writes those same fields back, so
 * any edits made to the shared data between the two calls are undone. The two methods must stay in
 * step: a value saved in one but not restored in the other, or the reverse, would be kept or lost
 * on its own.
 */
using UnityEngine;
public class ToolScoreEditor : MonoBehaviour {

    private int _scoreNormalBlock;
    private int _scoreBlackBlock;
    private int _scoreThreeMatch;
    private int _scoreFourMatch;
    private int _scoreFiveMatch;
    private int _scoreLineBomb;
    private int _scoreEBomb;
    private int _scoreRainbowBomb;
    private int _scorePlant01;
    private int _scoreNetplants;
    private int _scoreStone;
    private int _scoreCactus;
    private int _scoreDoll;
    private int _scoreCloudWhite;
    private int _scoreCloudBlack;
    private int _scoreMagma;
    private int _scoreCrack01;
    private int _scoreWater;
    private int _scoreTimeBomb;
    private int _scoreKey;

    private int _scoreStar1;
    private int _scoreStar2;
    private int _scoreStar3;
    /// <summary>
    /// Set in Awake so other code can reach this component through the class. If several instances
    /// exist, the one whose Awake runs last is kept.
    /// </summary>
    public static ToolScoreEditor instanse = null;
    void Awake()
    {
        instanse = this;
    }
	/// <summary>
	/// Takes the snapshot by copying every listed value from the shared data into the matching
	/// private field. ManagerBlock.instanse and its _data must already be set when this is called.
	/// </summary>
	public void ScoreDataBack () {
        _scoreNormalBlock = ManagerBlock.instanse._data.normalBlock;
        _scoreBlackBlock = ManagerBlock.instanse._data.blackBlock;
        _scoreThreeMatch = ManagerBlock.instanse._data.threeMatch;
        _scoreFourMatch = ManagerBlock.instanse._data.fourMatch;
        _scoreFiveMatch = ManagerBlock.instanse._data.fiveMatch;
        _scoreLineBomb = ManagerBlock.instanse._data.lineBomb;
        _scoreEBomb = ManagerBlock.instanse._data.eBomb;
        _scoreRainbowBomb = ManagerBlock.instanse._data.rainbowBomb;
        _scorePlant01 = ManagerBlock.instanse._data.plant01;
        _scoreNetplants = ManagerBlock.instanse._data.netPlants;
        _scoreStone = ManagerBlock.instanse._data.stone;
        _scoreCactus = ManagerBlock.instanse._data.cactus;
        _scoreDoll = ManagerBlock.instanse._data.doll;
        _scoreCloudWhite = ManagerBlock.instanse._data.cloudWhite;
        _scoreCloudBlack = ManagerBlock.instanse._data.cloudBlack;
        _scoreMagma = ManagerBlock.instanse._data.magma;
        _scoreCrack01 = ManagerBlock.instanse._data.crack01;
        _scoreWater = ManagerBlock.instanse._data.water;
        _scoreTimeBomb = ManagerBlock.instanse._data.timeBomb;
        _scoreKey = ManagerBlock.instanse._data.key;

        // The three star scores are saved along with the per-block values.
        _scoreStar1 = ManagerBlock.instanse._data.scoreStar1;
        _scoreStar2 = ManagerBlock.instanse._data.scoreStar2;
        _scoreStar3 = ManagerBlock.instanse._data.scoreStar3;
        
    }
    /// <summary>
    /// Restores the snapshot by writing each field back into the shared data. If this runs before
    /// any ScoreDataBack call, every field still holds its default of 0. All 23 values are then set
    /// to 0, for example normalBlock becomes 0.
    /// </summary>
    public void ReturnScoreData()
    {
         ManagerBlock.instanse._data.normalBlock = _scoreNormalBlock;
         ManagerBlock.instanse._data.blackBlock = _scoreBlackBlock;
         ManagerBlock.instanse._data.threeMatch = _scoreThreeMatch;
         ManagerBlock.instanse._data.fourMatch = _scoreFourMatch;
         ManagerBlock.instanse._data.fiveMatch = _scoreFiveMatch;
         ManagerBlock.instanse._data.lineBomb = _scoreLineBomb;
         ManagerBlock.instanse._data.eBomb = _scoreEBomb;
         ManagerBlock.instanse._data.rainbowBomb = _scoreRainbowBomb;
         ManagerBlock.instanse._data.plant01 = _scorePlant01;
         ManagerBlock.instanse._data.netPlants = _scoreNetplants;
         ManagerBlock.instanse._data.stone = _scoreStone;
         ManagerBlock.instanse._data.cactus = _scoreCactus;
         ManagerBlock.instanse._data.doll = _scoreDoll;
         ManagerBlock.instanse._data.cloudWhite = _scoreCloudWhite;
         ManagerBlock.instanse._data.cloudBlack = _scoreCloudBlack;
         ManagerBlock.instanse._data.magma = _scoreMagma;
         ManagerBlock.instanse._data.crack01 = _scoreCrack01;
         ManagerBlock.instanse._data.water = _scoreWater;
         ManagerBlock.instanse._data.timeBomb = _scoreTimeBomb;
         ManagerBlock.instanse._data.key = _scoreKey;
        
         // The star scores are restored last, in the same order they were saved.
         ManagerBlock.instanse._data.scoreStar1 = _scoreStar1;
         ManagerBlock.instanse._data.scoreStar2 = _scoreStar2;
         ManagerBlock.instanse._data.scoreStar3 = _scoreStar3; 

    }
}
