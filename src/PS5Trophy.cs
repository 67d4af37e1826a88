/*
 * PS5 trophy handling whose public methods all have empty bodies. The private unlock notification
 * logs the trophy ID as a warning and then calls GetTrophyInfo, which is also empty.
 */
using UnityEngine;

public class PS5Trophy
{
    public PS5Trophy()
    {

    }

    // トロフィー初期化
    public void Initialize()
    {


    }

    /// トロフィー取得通知イベント
    private void OnUnlockNotification(int trophyId)
    {
        Debug.LogWarning("OnUnlockNotification: Trophy Unlocked " + trophyId);

        // 獲得したトロフィー情報を取得
        GetTrophyInfo(trophyId);
    }

    // トロフィーシステムを開始
    public void StartTrophySystem()
    {
    }

    // トロフィーシステムを停止
    public void StopTrophySystem()
    {
    }

    // トロフィー解除
    public void UnlockTrophy(int id)
    {
    }

    /// 全トロフィー情報取得
    public void GetAllTrophyState()
    {
    }

    /// 取得したトロフィー情報表示
    private void GetTrophyInfo(int trophyId)
    {
    }
}
