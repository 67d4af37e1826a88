/// <summary>
/// Enumerates map event labels with implicit values counting from 0: NONE is 0, and the trailing
/// Num equals 32, the count of members before it.
/// </summary>
public enum MapEventLabel
{
	NONE,
	DS06_01_TRAMPL,
	DS08_01_OBJECT,
	DS14_01_TRAMPL,
	DS07_01_OBJECT,
	DS18_01_OBJECT,
	DS32A_01_OBJECT,
	CS27B_01_OBJECT,
	CS27B_02_OBJECT,
	CS33A_01_OBJECT,
	CS25B_01_OBJECT,
	DS04_01_OBJECT,
	DS24A_01_OBJECT,
	DS28A_01_OBJECT,
	TS01_01_TRAMPL,
	TS01_01_NO_OBJ,
	TS01_01_OBJECT,
	TS01_01_NO_MOV,
	TS18_01_OBJECT,
	TS18_01_NO_MOV,
	MapEvent_S01_01,
	MapEvent_S01_02,
	MapEvent_S01_03,
	MapEvent_S01_04,
	MapEvent_S02_01,
	MapEvent_S02_02,
	MapEvent_S02_03,
	MapEvent_S03_01,
	MapEvent_S03_02,
	MapEvent_S03_03,
	MapEvent_S03_04,
	MapEvent_S03_05,
	Num
}
