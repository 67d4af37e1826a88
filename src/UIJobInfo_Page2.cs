/*
 * Fills the equipment page of the job info window. Each equipment type gets its icon, fully opaque
 * when the job can equip that type and half transparent when it cannot. SetParam marks page 2 as
 * selected on the page button and sets the help text. It then calls _SetParam once for each of
 * sixteen equipment types. Page switching follows the same enable rule as the other job info
 * pages.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UIJobInfo_Page2 : MonoBehaviour
{
	[EnumListLabel(typeof(EquipTypeLabel))]
	[SerializeField] private Image[] m_Param = new Image[(int)EquipTypeLabel.Num];
	[SerializeField] private CanvasGroup m_CanvasGroup = null;
	[SerializeField] private UIWindowName m_WindowName = null;
	[SerializeField] private UIChangePage_Button m_ChangePageButton = null;
	[SerializeField] private TextMeshProUGUI m_TextHelp = null;

	void Awake()
	{
		m_ChangePageButton.Initialize((int)eJobInfo_PageLabel.MAX);
	}

	public void SetActive( bool flag)
	{
		m_CanvasGroup.alpha = flag ? 1 : 0;
	}

	/// <summary>
	/// m_Param is indexed by the equipment type itself, but the job's Equip flags are read at the
	/// type value minus one. A true flag gives alpha 1.0 and a false flag gives 0.5.
	/// </summary>
	public void _SetParam( BaseIconLabel base_icon , EquipTypeLabel equip_type, Job pJobDB)
	{
		WrappingImage.SetIcon( m_Param[(int)equip_type] , base_icon , true);
		lorriMex.RLib.SetAlpha( m_Param[(int)equip_type] , pJobDB.Equip[(int)equip_type - 1] ? 1.0f : 0.5f);
	}

	public void SetParam(CharaInfo pCharaInfo , JobLabel job_label, bool lock_view )
	{
		m_ChangePageButton.SetSelect( (int)eJobInfo_PageLabel.PAGE_2 );
		m_ChangePageButton.SetEnable( lock_view || pCharaInfo.GetUniqueJob() == job_label || pCharaInfo.CheckJobOpen( job_label ) );
		Job pJobDB = ExcelDBController.GetData( job_label );

		m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_EQUIPLIMIT );
		WrappingText.SetLanguageText( m_TextHelp , pJobDB.JobInfoText , true);

		// Each call pairs an icon with an equipment type. Any image not named in these calls keeps
		// whatever icon and alpha it already had.
		_SetParam( BaseIconLabel.EQUIP_KNIFE ,		EquipTypeLabel.NIFE ,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_ONESWORD ,	EquipTypeLabel.SOWD,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_TWOSWORD ,	EquipTypeLabel.WSWD,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_STAFF ,		EquipTypeLabel.ROD,		pJobDB);
		_SetParam( BaseIconLabel.EQUIP_MACE ,		EquipTypeLabel.CLUB,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_GLOVE ,		EquipTypeLabel.FIST,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_SPEAR ,		EquipTypeLabel.SPEA,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_BOW ,		EquipTypeLabel.BOW,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_GUN ,		EquipTypeLabel.BOWGUN,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_SHIELD ,		EquipTypeLabel.SILD,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_CLOTH ,		EquipTypeLabel.BODY_CLOTH,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_LIGHTARMOR ,	EquipTypeLabel.BODY_LIGHT,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_HEAVYARMOR , EquipTypeLabel.BODY_HEAVY,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_HELM ,		EquipTypeLabel.ACCE_HELM,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_RING ,		EquipTypeLabel.ACCE_RING,	pJobDB);
		_SetParam( BaseIconLabel.EQUIP_SHOES ,		EquipTypeLabel.ACCE_SHOES,	pJobDB);
	}
}
