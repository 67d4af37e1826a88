/*
 * Holds the customization screen's slots, info panels and background fade. EndFunc disables every
 * custom slot, every transform slot and each panel, and the BG methods fade the background in or
 * out.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Custom : MonoBehaviour
{
	public UICustom_Slot[] customSlot;
	public UICustom_Slot[] transformSlot;
	public UIRuneInfo      runeInfo;
    public UIEquipInfo     equipInfo;
	public UIDialog_Button customButton;
	public UICategory      category;
	public UIScrollList    customList;
	public UIAnimation     bgAnimation;

	private void Awake()
	{
		bgAnimation.SetTimeScaleEnable(false);
	}

	public void StartFunc()
    {
		
	}
    public void EndFunc()
    {
		for (int index = 0; index < customSlot.Length; index++)
        {
			customSlot[index].SetDisable();
		}
		for (int index2 = 0; index2 < transformSlot.Length; index2++)
        {
			transformSlot[index2].SetDisable();
		}
		runeInfo.SetDisable();
        equipInfo.SetDisable();
        customButton.SetDisable();
		category.SetDisable();
		customList.SetDisable();
		bgAnimation.SetDisable();
	}
	public void StartBGAnimation()
    {
		// Skips when the fade-in is already the current animation, so repeated calls do not
		// restart it.
		if (bgAnimation.GetAnimationType() != eUIAnimation.ALPHA_IN)
        {
			bgAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1f, 1f, 1f);
		}
	}
	public void EndBGAnimation()
    {
		// Fades out only from the fade-in state, so the call does nothing if the background never
		// faded in.
		if (bgAnimation.GetAnimationType() == eUIAnimation.ALPHA_IN)
        {
			bgAnimation.StartAnimation(eUIAnimation.ALPHA_OUT, 1f, 1f, 1f);
		}
	}
}
