using System.Collections.Generic;
using UnityEngine;


///--------------------------------------------------------------------------------
/// <summary>
/// 3매치 체크 데이터 구조체
/// </summary>
/// \class MatchBlock
///--------------------------------------------------------------------------------
public class MatchBlock
{ 
    ///--------------------------------------------------------------------------------
    /// <summary>
    ///생성자를 private로 설정해 기본생성자로는 생성하지 못하게 한다
    /// </summary>
    //--------------------------------------------------------------------------------
    private MatchBlock()
    {
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 생성자로 벡터2의 값으로 설정할때
    /// </summary>
    //--------------------------------------------------------------------------------
    public MatchBlock(Vector2 in_posA, Vector2 in_posB, Vector2 in_posC, int in_index, Way in_way)
    {	
        // Positions are stored in argument order, so the list always holds exactly three entries,
        // A then B then C.
        _listBlockPos.Add(in_posA);
        _listBlockPos.Add(in_posB);
        _listBlockPos.Add(in_posC);
        // Records which step the match was found on; this class places no range limit on the
        // value.
        index = in_index;
        way = in_way;
    }

    ///--------------------------------------------------------------------------------
    /// <summary>
    /// 생성자로 int값으로 설정할때
    /// </summary>
    //--------------------------------------------------------------------------------
    public MatchBlock(int x1 ,int y1 ,int x2 ,int y2 ,int x3 ,int y3 ,int in_index ,Way in_way)
    {
        // Integer coordinates are converted to Vector2 here, so both constructors produce the same
        // three-entry list.
        _listBlockPos.Add(new Vector2(x1 ,y1));
        _listBlockPos.Add(new Vector2(x2 ,y2));
        _listBlockPos.Add(new Vector2(x3 ,y3));
        // The private parameterless constructor means every instance gets its positions, step and
        // direction from one of these two constructors.
        index = in_index;
        way = in_way;
    }

    //해당 위치
    public List<Vector2> _listBlockPos = new List<Vector2>();
    //몇번째 도미노에서 확인했나
    public int index;
    //어떤 방향으로 확인했나
    public Way way;
}
