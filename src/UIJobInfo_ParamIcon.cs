/*
 * Shows one stat's label icon beside the icon for its growth rate, which it looks up in the grow
 * rate table.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public class UIJobInfo_ParamIcon : MonoBehaviour
{
	[SerializeField] private Image m_IconLabel = null;
	[SerializeField] private Image m_IconImage = null;

	public void SetParam(BaseIconLabel base_icon, GrowRateLabel grow_rate)
	{
		WrappingImage.SetIcon( m_IconLabel , base_icon , true);
		GrowRate pGradeRateDB = ExcelDBController.GetData( grow_rate );
		WrappingImage.SetIcon( m_IconImage ,pGradeRateDB.IconName , true);
	}
}
