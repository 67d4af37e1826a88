/*
 * Bundles the PS5 helper objects behind one facade and forwards each call to the helper that owns
 * it. Initialize creates all four helpers and must run before any other instance method, since the
 * fields stay null until then. Only the dialog helper gets an Initialize call and a per-frame
 * update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// PS5 固有処理のまとめ
public class PS5Main
{
	private PS5UDS m_PS5UDS;
	private PS5Entitlements m_PS5Entitlements;
	private PS5GameIntent m_PS5GameIntent;
	private PS5Dialogs m_PS5Dialogs;

	public void Initialize()
	{
		m_PS5UDS = new PS5UDS();
		m_PS5Entitlements = new PS5Entitlements();
		m_PS5GameIntent = new PS5GameIntent();
		m_PS5Dialogs = new PS5Dialogs();
		// Only the dialog helper has an Initialize method called here; the others are used as
		// constructed.
		m_PS5Dialogs.Initialize();
	}

	/// <summary>
	/// Static and independent of Initialize; it returns 0 on every call.
	/// </summary>
	public static int GetPrimaryUserId()
	{
		return 0;
	}

	public void UpdateFrame()
	{
		m_PS5Dialogs.Update();
	}

	public void StartUDS()
	{
		m_PS5UDS.StartUDS();
	}

	public void StopUDS()
	{
		m_PS5UDS.StopUDS();
	}

	public void ActivityStart(string activityId)
	{
		m_PS5UDS.ActivityStart(activityId);
	}

	public void ActivityEnd(string activityId)
	{
		m_PS5UDS.ActivityEnd(activityId);
	}

	public void UnlockTrophyUDS(int id)
	{
		m_PS5UDS.UnlockTrophy(id);
	}

	public void ActivityTerminate()
	{
		m_PS5UDS.ActivityTerminate();
	}

	public void UpdateAvailableActivities(List<string> ids)
	{
		m_PS5UDS.UpdateAvailableActivities(ids);
	}

	public void SetOnLaunchActivity(UnityAction<string> action)
	{
		m_PS5GameIntent.SetOnLaunchActivity(action);
	}

	public void GetAdditionalContents(List<string> ContentIDList)
	{
		m_PS5Entitlements.GetAdditionalContents(ContentIDList);
	}

	public void SetOnCompleteGetAdditionalContents(UnityAction<Dictionary<string, bool>> action)
	{
		m_PS5Entitlements.SetOnComplete(action);
	}

	public void OpenBrowseCategoryDialog()
	{
		m_PS5Dialogs.OpenBrowseCategoryDialog();
	}

	public void OpenBrowseCategoryDialogByLabel(string categoryLabel)
	{
		m_PS5Dialogs.OpenBrowseCategoryDialogByLabel(categoryLabel);
	}
}
