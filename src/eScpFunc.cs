/// <summary>
/// Script function kinds valued 0 to 16; LIST_MAX is 17, one past Cam, so it can serve as a count.
/// </summary>
public enum eScpFunc
{
	none,
	Scp,
	Msg,
	Chara,
	Bup,
	Map,
	Snd,
	Wit,
	Dsp,
	Csl,
	Sel,
	Img,
	Jmp,
	Itm,
	Eft,
	Rur,
	Obj,
	Cam,
	LIST_MAX,
}
