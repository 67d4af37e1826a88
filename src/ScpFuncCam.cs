/*
 * Runs one camera script command on the battle map camera. Instant commands act right away and set
 * the line to end in the same call. The b-prefixed moves use two phases: on the active call they
 * set up an easing and switch to check, then later calls rewind to the line start, move the camera
 * one step and return until the easing finishes. A route is built by repeated MOVE_PATH_REGI lines
 * and played by bMOVE_PATH_TIME or bMOVE_PATH_SPEED. Playback moves the camera to the route's end
 * and clears it for the next route. Path and easing state live in fields, so they carry over
 * between calls.
 */
using UnityEngine;

//カメラ処理
public class ScpFuncCam
{
    /// <summary>
    /// Clears the path and both easings.
    /// </summary>
    public void Initialize()
    {
        m_Vector3Path.Initialize();

        m_EasingLerpFloat.Initialize();
        m_EasingLerpVector3.Initialize();
    }

    /// <summary>
    /// Skips the line's two leading tokens; the next token is the command name.
    /// </summary>
    public int func(ScpCopyData scp_data, int line_pos)
    {
        ScpLineData data = scp_data.line[line_pos];
        int pos_no = data.listPos;
        data.listPos += 2;

        string command = data.list[data.listPos];
        data.listPos++;
        switch (command)
        {
            //ポジションを直接指定
            case "SET_POS":
                {
                    // x and y are map cell coordinates given to the camera directly.
                    int x = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int y = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    Scene_Battle_Behaviour.R.mapCamera.SetPos(x, y);
                }
                break;
			
            //ポジションを動かす
            case "bMOVE_POS":
                {
                    // All three arguments are read on every call, because the index is rewound
                    // between calls.
                    int x = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int y = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int time = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    if (data.state == eScpLineState.active)
                    {
                        // Rewinds so the next call parses the same arguments again.
                        data.listPos = pos_no;
						
                        //情報設定
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
                        Vector3 start = Scene_Battle_Behaviour.R.mapCamera.GetPosition();
                        Vector3 end = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);
                        // The time is given in thousandths: 1500 becomes a 1.5 duration for the
                        // sine ease-in-out.
                        m_EasingLerpVector3.SetParam(start, end, time / 1000.0f, lorriMex.EasingLerps.EasingLerpsType.Sine, lorriMex.EasingLerps.EasingInOutType.EaseInOut);
                        data.state = eScpLineState.check;
						
						return 0;
                    }
                    else if (data.state == eScpLineState.check)
                    {
                        data.listPos = pos_no;
                        // While the easing runs, each call moves the camera one step and returns.
                        // Once it ends, the break sets the line to end.
                        if (m_EasingLerpVector3.IsSetParam() == true && m_EasingLerpVector3.IsAnimation() == true)
                        {
                            Vector3 pos = m_EasingLerpVector3.Lerp();
                            Scene_Battle_Behaviour.R.mapCamera.SetPosition(pos);
							return 0;
                        }
                    }
                }
                break;

            //経路を登録
            case "MOVE_PATH_REGI":
                {
                    int x = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    int y = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // The first registration of a route adds the current camera position as its
                    // start. For example, two REGI lines give the points [camera, first, second].
                    if (m_Vector3Path.GetPointNum() <= 0)
                    {
                        m_Vector3Path.Initialize();

                        //始点を設定
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
                        Vector3 start = Scene_Battle_Behaviour.R.mapCamera.GetPosition();
                        m_Vector3Path.AddPoint(start);
                    }

                    //終点を設定
                    Vector3 end = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);
                    m_Vector3Path.AddPoint(end);
                }
                break;

            //経路を移動(時間)
            case "bMOVE_PATH_TIME":
                {
                    int time = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = pos_no;
                        // Math runs once, when playback starts and all points are registered.
                        m_Vector3Path.Math();

                        // Eases a fraction from 0 to 1 over the given time, and GetPointPercent
                        // turns it into a position along the route.
                        m_EasingLerpFloat.SetParam(0.0f, 1.0f, time / 1000.0f, lorriMex.EasingLerps.EasingLerpsType.Sine, lorriMex.EasingLerps.EasingInOutType.EaseInOut);
                        data.state = eScpLineState.check;
						return 0;
                    }
                    else if (data.state == eScpLineState.check)
                    {
                        data.listPos = pos_no;
						if (m_EasingLerpFloat.IsSetParam() && m_EasingLerpFloat.IsAnimation())
						{
							float parent = m_EasingLerpFloat.Lerp();
							Vector3 pos = m_Vector3Path.GetPointPercent(parent);
							Scene_Battle_Behaviour.R.mapCamera.SetPosition(pos);
							return 0;
						}
						// Moves the camera to the route's end and clears the path, so the next
						// MOVE_PATH_REGI begins from the current camera.
						Scene_Battle_Behaviour.R.mapCamera.SetPosition(m_Vector3Path.GetPointPercent(1.0f));
						m_Vector3Path.Initialize();
                    }
                }
                break;

            //経路を移動(速度)
            case "bMOVE_PATH_SPEED":
                {
                    int speed = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    if (data.state == eScpLineState.active)
                    {
                        data.listPos = pos_no;
                        m_Vector3Path.Math();

                        // Here the easing runs over distance instead of a fraction; its duration
                        // is distance divided by speed per thousand. For example, distance 10 at
                        // speed 2000 gives 10 / 2.0 = 5.
                        float distance = m_Vector3Path.GetAllDistance();

                        m_EasingLerpFloat.SetParam(0.0f, distance, distance / (speed / 1000.0f), lorriMex.EasingLerps.EasingLerpsType.Sine, lorriMex.EasingLerps.EasingInOutType.EaseInOut);
                        data.state = eScpLineState.check;
						return 0;
                    }
                    else if (data.state == eScpLineState.check)
                    {
                        data.listPos = pos_no;
						if (m_EasingLerpFloat.IsSetParam() && m_EasingLerpFloat.IsAnimation())
						{
							float parent = m_EasingLerpFloat.Lerp();
							// The eased distance is turned into a position with GetPointDistance.
							Vector3 pos = m_Vector3Path.GetPointDistance(parent);
							Scene_Battle_Behaviour.R.mapCamera.SetPosition(pos);
							return 0;
                        }
						// The end is taken as fraction 1.0 of the route, the same as in the
						// time-based mode.
						Scene_Battle_Behaviour.R.mapCamera.SetPosition(m_Vector3Path.GetPointPercent(1.0f));
						m_Vector3Path.Initialize();
                    }
                }
                break;

            //キャラに注視(NULLで注視を解除)
            case "FOCUS_CHARA":
                {
                    string character_name = data.list[data.listPos];
                    data.listPos++;

                    // The literal token NULL clears the focus; any other name is looked up as a
                    // script character and followed.
                    if (character_name == "NULL")
                    {
                        Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
                    }
                    else
                    {
                        CharaInfo parent = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetCharaInfo(character_name);
                        Scene_Battle_Behaviour.R.mapCamera.SetAttach(parent);
                    }
                }
                break;

            //カメラの回転角度を直接指定
            case "SET_ROT":
                {
                    int rot = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    
                    Scene_Battle_Behaviour.R.mapCamera.SetRotateY(rot);
                }
                break;

            //カメラを回転(度数,方向,時間)
            case "MOVE_ROT":
                {
                    int num = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    string cl = data.list[data.listPos];
                    data.listPos++;
					
                    int time = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // LEFT turns by a negative amount and any other token by a positive one. The
                    // rotation is not awaited, so the line ends at once.
                    Scene_Battle_Behaviour.R.mapCamera.CameraAddRotation(num, (cl == "LEFT" ? -1 : 1), time / 1000.0f, null);
                }
                break;

            //ズームを直接指定
            case "SET_ZOOM":
                {
                    int pos = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    
                    Scene_Battle_Behaviour.R.mapCamera.SetZoom(pos);
                }
                break;

            //ズームを移動
            case "MOVE_ZOOM":
                {
                    int num = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    
                    int time = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // Also not awaited; the zoom keeps animating after this line ends.
                    Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(num, (time / 1000.0f), 0);
                }
                break;
				
            default:
                Debug.LogError("NONE define type::" + command);
                break;
        }
        // Reached by every instant command, by finished waits and by unknown commands.
        data.state = eScpLineState.end;
		
        return 0;
    }
    
    //<<<<<<<<<<<<<<<<<<<<<<<<<<
    //イージング関連
    
	private lorriMex.Vector3Path m_Vector3Path = new lorriMex.Vector3Path();
	
	/// <summary>
	/// There is only one float easing and one vector easing, so just one timed move of each kind
	/// can be tracked at a time.
	/// </summary>
	private lorriMex.EasingLerpFloat m_EasingLerpFloat = new lorriMex.EasingLerpFloat();
    private lorriMex.EasingLerpVector3 m_EasingLerpVector3 = new lorriMex.EasingLerpVector3();
}
