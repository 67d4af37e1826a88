/// <summary>
/// Records one turn-order entry: the character, its entry number and speed, plus its type, label,
/// func flag and boost read at construction. cLabel stays 0 unless the type is PLAYE or ENEMY.
/// </summary>
public class OrderInfo
{
	public eUType ctype;

	public int cLabel;

	public int num;

	public bool funcActive;

	public int orderBoost;

	public int speed;

	public CharaInfo pChara;

	public OrderInfo(CharaInfo _pChara, int _num, int _speed)
	{
		pChara = _pChara;
		ctype = _pChara.s.UType;
		if (ctype == eUType.PLAYE)
		{
			cLabel = (int)_pChara.s.CLabel;
		}
		if (ctype == eUType.ENEMY)
		{
			cLabel = (int)_pChara.s.ELabel;
		}
		funcActive = _pChara.GetFuncActive(_num);
		orderBoost = _pChara.OrderBoost;
		num = _num;
		speed = _speed;
	}
}
