/// <summary>
/// Serializable trophy-table record holding a label, its name string, an integer ID, a hidden
/// switch and a long kind value; no list or lookup wraps it here.
/// </summary>
[System.Serializable]
public class PSTrophyTable {
	public PSTrophyTableLabel       PSTrophyTableLabel          ;           // ラベル:Pstrophytable
	public string                   PSTrophyTableLabel_string   ;           // ラベル名:Pstrophytable
	public int                      ID                          ;           // ID
	public bool                     Hidden                      ;           // 隠し
	public long                     Kind                        ;           // 種別
}
