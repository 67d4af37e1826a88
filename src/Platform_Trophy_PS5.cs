/*
 * PS5 trophy handler whose base overrides do nothing. StopTrophySystem is not part of the base, so
 * callers reach it only through a Platform_Trophy_PS5 reference, and its body is empty.
 */
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
/// <summary>
/// PS5のトロフィー機能
/// </summary>
//------------------------------------------------------------------------
public class Platform_Trophy_PS5 : Platform_TrophyBase
{
    //------------------------------------------------------------------------
    // 初期化
    //------------------------------------------------------------------------
    public override void Initialize(PlatformInitializeParam init_param)
    {
    }

    //------------------------------------------------------------------------
    // トロフィーパックの登録
    //------------------------------------------------------------------------
    public override IEnumerator RegisterTrophyPack()
    {
        // Ends at once without registering anything.
        yield break;
    }

    /// <summary>
    /// トロフィーシステムの停止 (実行したアプリが終了するまで処理しない(See Shut Down Mode))
    /// </summary>
    public void StopTrophySystem()
    {

    }

    //-------------------------------------------------------------------
    // callback
    //-------------------------------------------------------------------
    public override IEnumerator UnlockTrophy(int lockedId, List<int> pList)
    {

        // lockedId and pList are ignored; the coroutine ends before its first yield.
        yield break;
    }

}
