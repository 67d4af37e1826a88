/*
 * Groups a second character screen's skill name and info panels under one animation, which
 * StartFunc and EndFunc both disable.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Chara2 : MonoBehaviour
{
    public UIAnimation      uiAnimation;
    public UISkillName      skillName;
    public UISkillInfo      skillInfo;
    public UISkillInfoSub   skillInfoSub;

    private void Awake()
	{
		uiAnimation.SetTimeScaleEnable(false);
	}

	public void StartFunc()
    {
        uiAnimation.SetDisable();
    }
    public void EndFunc()
    {
        uiAnimation.SetDisable();
    }
}
