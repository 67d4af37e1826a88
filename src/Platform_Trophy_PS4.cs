/*
 * PS4 trophy handler whose overrides all do nothing: Initialize is empty and both coroutines end
 * at once, before yielding any value.
 */
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
/// <summary>
/// PS4のトロフィー機能
/// </summary>
//------------------------------------------------------------------------
public class Platform_Trophy_PS4 : Platform_TrophyBase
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
        // Ends the iterator before yielding anything, so MoveNext returns false on the first call.
        yield break;
    }

    //-------------------------------------------------------------------
    // callback
    //-------------------------------------------------------------------
    public override IEnumerator UnlockTrophy(int lockedId, List<int> pList)
    {
        // lockedId and pList are ignored and no unlock is attempted.
        yield break;
    }
}
