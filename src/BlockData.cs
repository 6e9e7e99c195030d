using UnityEngine;
using System;

public class BlockTypeCount
{
    public BlockType type;
    public int count;
    /// <summary>
    /// Kept private so a pair is always built with an explicit kind and count.
    /// </summary>
    private BlockTypeCount()
    {
    }
    public BlockTypeCount( BlockType in_type ,int in_count)
    {
        type = in_type;
        count = in_count;
    }

    /// <summary>
    /// Static comparison by count only, ascending, usable as a Comparison delegate for List.Sort;
    /// pieces of different kinds with equal counts compare as equal, and a null argument throws.
    /// </summary>
    public static int CompareTo( BlockTypeCount x, BlockTypeCount y ) {
        return x.count.CompareTo( y.count );
    }
}


/// <summary>
/// Serializable so Unity can save and show the cell's public fields; the flag defaults below make a
/// new cell open ground that allows movement and holds a piece.
/// </summary>
[System.Serializable]
public class BlockBackData
{
    //기본 프로퍼티
    public int _indexY;
    public int _indexX;
    public bool _ground = true;
    public bool _move = true;
    public bool _block = true;
    public bool _scarp = false;
    public Block _objBlock;
    /// <summary>
    /// Holds the piece tentatively moved here during a match check, separate from the piece
    /// actually placed in the cell.
    /// </summary>
    public Block _tempObjBlock; //매치3 체크시 임시로 어떤 블럭을 이동시키려는지 확인할 변수.

    // 카드 번호 설정 값
    public int _backStartPositionBlockType = int.MaxValue;
    public bool _backStart = false;
    public bool _backEnd = false;
    
    //미션체크를 위한 나무인지 아닌지 판먼
    // 나무 1만계산 
    public int _canPangCheck = 0;
    
    // 크랙 블럭관련.
    public Crack _crack;

    // 레이스 크랙 블럭 관련
    public RaceCrack _raceCrack;
    public bool _slimeStart = false;

    //특정 인식범위내에 있는 블록이 어떤 블록인지 체크하는 변수
    public Door _door;
    public NetPlants _netPlants;
    public Potal _potal;
    public LockExit _lockExit; // 메달리온
    public Plant _plant;
    public KeyPlant _keyPlant;
    public Rock _rock;
    public ApplePlant _applePlant;
    public ClockPlant _clockPlant;
    public Magma _magma;
    public Water _water;
    public WaterMaker _waterMaker;
    public CloudBlack _cloudBlack;
    public CloudWhite _cloudWhite;
    public Deco _deco;
    public Lava _lava;
    public DuckPlant _duckPlant;
    public RockLineBombV _rockLineBombV;
    public RockLineBombH _rockLineBombH;
    public RockBomb _rockBomb;
    public RockRainbowBomb _rockRainbowBomb;
    public Stone _stone;
    public Slime _slime;
    public Orange _orange;
    public SlimeStart slimeStart;	
    public HoneyExit _honeyExit;
    public HoneyPlant _honeyPlant;
    
    public int _bonusCount;

    //해당 위치의 블럭을 처리하면서 인근에 어떤 블록이 필요한지 확인하는 변수
    public int _sideBlock;
    /// <summary>
    /// Per-direction flags for the neighbours this cell needs when it is processed.
    /// </summary>
    public bool _sideBlockUp;
    public bool _sideBlockDown;
    public bool _sideBlockLeft;
    public bool _sideBlockRight;
    
    public float _velocity;
}
