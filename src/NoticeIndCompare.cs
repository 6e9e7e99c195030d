//NoticeIndCompare.cs

using System.Collections.Generic;

/// <summary>
/// Orders CdnNotice objects ascending by their ind field, treating equal ind values as ties.
/// </summary>
public class NoticeIndCompare : IComparer<CdnNotice> {
	public NoticeIndCompare() {
	}
	public int Compare(CdnNotice a, CdnNotice b) {
		if(a.ind < b.ind) {
			return -1;
		}
		if(a.ind > b.ind) {
			return 1;
		}
		return 0;
    }
}
