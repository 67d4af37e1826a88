using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Platform_System_PS5 : Platform_SystemBase
{
	private PS5Main m_PS5Main = new PS5Main();
    
    /// <summary>
    /// UDS is started after PS5Main is initialized, since it needs the helpers created there.
    /// </summary>
    public override void Initialize( PlatformInitializeParam init_param )
    {
		m_PS5Main.Initialize();

        // ユーザー定義シミュレーションイベント送受信許可
		m_PS5Main.StartUDS();

		// 起動したアクティビティIDを取得する
        SetOnLaunchActivity(OnLaunchActivity);
    }

    /// <summary>
	/// 毎フレーム実行処理
	/// </summary>
	public override void UpdateFrame()
	{
		m_PS5Main.UpdateFrame();
	}

    /// <summary>
    /// ユーザー制定シミュレーション送受信終了(実行したActivityが終了するまで実施しない(See Shut Down Mode))
    /// </summary>
    public void StopUDS()
	{
		// Pair with StartUDS in Initialize.
		m_PS5Main.StopUDS();
	}

    /// <summary>
    /// アクティビティ強制終了
    /// </summary>
    public void ActivityTerminate()
	{
		m_PS5Main.ActivityTerminate();
	}

	/// <summary>
	/// 作成したアクティビティを有効化する
	/// </summary>
	/// <param name="activityId"></param>
	public void ActivityStart(string activityId)
	{
		m_PS5Main.ActivityStart(activityId);
	}

	/// <summary>
	/// 作成したアクティビティを無効化する
	/// </summary>
	/// <param name="activityId"></param>
	public void ActivityEnd(string activityId)
	{
		m_PS5Main.ActivityEnd(activityId);
	}

	/// <summary>
    /// 有効なアクティビティ登録
    /// 実行するアプリの用途ごとにアクティビティIDを登録
    /// アプリ起動中は指定したIDのアクティビティが起動する
    /// </summary>
    /// <param name="ids">登録したいアクティビティID一覧</param>
    public void UpdateAvailableActivities(List<string> ids)
	{
		m_PS5Main.UpdateAvailableActivities(ids);
	}

	/// <summary>
    /// アクティビティ起動時の処理を登録する
    /// </summary>
    /// <param name="action"></param>
    public void SetOnLaunchActivity(UnityAction<string> action)
	{
		m_PS5Main.SetOnLaunchActivity(action);
	}

    /// <summary>
    /// アクティビティ起動時の処理.
    /// </summary>
    /// <param name="ActivityID"></param>
    private void OnLaunchActivity(string ActivityID)
    {
       Debug.Log("アクティビティからアプリが起動されました。ActivityID=" + ActivityID);
    }
}
