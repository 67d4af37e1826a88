/*
 * Runs screen fade commands in two phases over repeated calls. On the first call, with the line
 * active, it reads a duration and a color. It then starts either a system fade (bFADE_*) or a
 * message-window event fade (bEVENT_FADE_*), rewinds listPos and switches the line to check. Later
 * calls re-parse the same tokens, skip the start because the state is now check, and poll. System
 * fades wait for isFade to turn false. Event fades advance a timer held in the three fields by
 * Time.deltaTime and push the fade rate each frame. When the fade finishes, the camera attach is
 * reset and the line ends.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncDsp
{
    /// <summary>
    /// These fields hold the color, duration in seconds and elapsed time of the current event fade.
    /// They belong to the instance, so starting another event fade overwrites the values of one
    /// still running.
    /// </summary>
    int[] m_FadeColor = new int[3];
    float m_FadeLifeTime = 0f;
    float m_FadeTime = 0f;

    public int func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];

        // tmp0 is the token index before the two skipped tokens. Every phase rewinds to it so that
        // the next call parses the line from the start again.
        int tmp0 = data.listPos;

        // pass冗長コード
        data.listPos += 2;

        // SCPコード種別
        string type = data.list[data.listPos];
        data.listPos++;

        switch (type)
        {
            case "bFADE_OUT":

                {
                    // フェードアウト秒数
                    int out_time = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // The color components follow the duration. All four parameters are read on
                    // every call, including in the check phase, so listPos ends up in the same
                    // place each time.
                    int r = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int g = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int b = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // active時にフェード設定を一度だけ有効化する
                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = tmp0;

                        // マップカメラのアタッチを無効化
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                        // バックログモードを解除する
                        SingletonMonoBehaviour<ScpManager>.I.SetBackLogMode(false);

                        // 決定色のフェード
                        Scene_System_Behaviour.R.StartFadeOut((float)out_time / 1000f, RLib.NewColor(r, g, b));
                        // Times are given in milliseconds, so 1500 becomes a 1.5 second fade.
                        // Switching to check and returning keeps the line running, and the polling
                        // block below handles it on later calls.
                        data.state = eScpLineState.check;
                        return 0;
                    }

                    break;
                }

            case "bFADE_IN":

                {
                    // フェードイン秒数
                    int in_time = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int r = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int g = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int b = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // active時にフェード設定を一度だけ有効化する
                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = tmp0;

                        // マップカメラのアタッチを無効化
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                        // 決定色のフェード
                        Scene_System_Behaviour.R.StartFadeIn((float)in_time / 1000f, RLib.NewColor(r, g, b));

                        // ローディング画面モードを強制的に解除する
                        Scene_System_Behaviour.R.SetLoadingMode(false);

                        data.state = eScpLineState.check;
                        return 0;
                    }

                    break;
                }

            case "bEVENT_FADE_OUT":

                {
                    // フェードアウト秒数
                    int out_time = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int r = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int g = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int b = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // active時にフェード設定を一度だけ有効化する
                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = tmp0;

                        // マップカメラのアタッチを無効化
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                        // 決定色のフェード
                        m_FadeColor[0] = r;
                        m_FadeColor[1] = g;
                        m_FadeColor[2] = b;

                        // The event fade-out starts at rate 0, which matches the first value its
                        // polling computes. The fade-in variant starts at 1 because its polling
                        // sends 1 - rate.
                        SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEventFadeImage(m_FadeColor[0], m_FadeColor[1], m_FadeColor[2], 0f);
                        m_FadeLifeTime = (float)out_time / 1000f;
                        m_FadeTime = 0f;
                        data.state = eScpLineState.check;
                        return 0;
                    }

                    break;
                }

            case "bEVENT_FADE_IN":

                {
                    // フェードイン秒数
                    int in_time = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int r = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int g = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int b = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // active時にフェード設定を一度だけ有効化する
                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = tmp0;

                        // マップカメラのアタッチを無効化
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                        // 決定色のフェード
                        m_FadeColor[0] = r;
                        m_FadeColor[1] = g;
                        m_FadeColor[2] = b;

                        SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEventFadeImage(m_FadeColor[0], m_FadeColor[1], m_FadeColor[2], 1f);
                        m_FadeLifeTime = (float)in_time / 1000f;
                        m_FadeTime = 0f;
                        data.state = eScpLineState.check;
                        return 0;
                    }

                    break;
                }

            default:
                // An unknown type is logged and then falls through to ending the line.
                Debug.LogError("NONE define type::" + type);
                break;
        }

        // This block is reached on every call after the start, because the active branch has
        // already set the state to check. A line in any state other than active or check ends at
        // once.
        if (data.state == eScpLineState.check)
        {
            if (type == "bFADE_OUT")
            {
                data.listPos = tmp0;

                // フェード中なら抜ける
                if (Scene_System_Behaviour.R.isFade())
                {
                    return 0;
                }
                else
                {
                    // マップカメラのアタッチを無効化
                    Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                    data.state = eScpLineState.end;
                    return 0;
                }
            }
            else if (type == "bFADE_IN")
            {
                data.listPos = tmp0;

                // フェード中なら抜ける
                if (Scene_System_Behaviour.R.isFade())
                {
                    return 0;
                }
                else
                {
                    // マップカメラのアタッチを無効化
                    Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                    data.state = eScpLineState.end;
                    return 0;
                }
            }
            else if (type == "bEVENT_FADE_OUT")
            {
                data.listPos = tmp0;

                // フェード中なら抜ける
                m_FadeTime += Time.deltaTime;
                // Example: a 500 ms fade has m_FadeLifeTime 0.5. After 0.2 s of accumulated frames
                // the rate is 0.4. The line ends on the first call where the total reaches 0.5,
                // and the clamp caps the rate at 1.
                float rate = Mathf.Clamp(m_FadeTime / m_FadeLifeTime, 0f, 1f);
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEventFadeImage(m_FadeColor[0], m_FadeColor[1], m_FadeColor[2], rate);
                if (rate < 1f)
                {
                    return 0;
                }
                else
                {
                    // マップカメラのアタッチを無効化
                    Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                    data.state = eScpLineState.end;
                    return 0;
                }
            }
            else if (type == "bEVENT_FADE_IN")
            {
                data.listPos = tmp0;

                // フェード中なら抜ける
                m_FadeTime += Time.deltaTime;
                float rate = Mathf.Clamp(m_FadeTime / m_FadeLifeTime, 0f, 1f);
                // The fade-in sends 1 - rate, so the image value runs from 1 down to 0 as the
                // timer advances.
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEventFadeImage(m_FadeColor[0], m_FadeColor[1], m_FadeColor[2], 1 - rate);
                if (rate < 1f)
                {
                    return 0;
                }
                else
                {
                    // マップカメラのアタッチを無効化
                    Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

                    data.state = eScpLineState.end;
                    return 0;
                }
            }
        }

        // Unknown types and lines that are neither active nor check end here.
        data.state = eScpLineState.end;
        return 0;
    }
}
