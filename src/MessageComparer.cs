/*
 * Orders Protocol_GetMsg_ items by ts descending, so sorting puts larger ts values first; equal ts
 * compare as 0.
 */
using System.Collections.Generic;

/// <summary>
/// SelfComparerのため、この定義一般化必要性ありで定義
/// </summary>
public class MessageComparer : IComparer<Protocol_GetMsg_>
{
    public int Compare(Protocol_GetMsg_ a, Protocol_GetMsg_ b)
    {
        // 新規メッセージの表示を上の方に持ってくる
        if (a.ts < b.ts)
        {
            return 1;
        }
        if (a.ts > b.ts)
        {
            return -1;
        }
        return 0;
    }
}
