/*
 * Runs the map cursor script commands. After skipping two tokens it reads a command word, then
 * updates the cursor position stored in GlobalParam (CslX, CslY) and the battle scene's map cursor
 * and camera, and ends the line. The exception is bCHARA/bPOS, which moves the cursor one cell per
 * call. Until that cursor reaches its target, the line rewinds listPos and keeps its state, so the
 * same line is parsed again on the next call.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncCsl
{
    public int func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];
        // start_pos is the token index before the two skipped tokens, so the step-wise move can
        // rewind to the very start of the line.
        int start_pos = data.listPos;

        // pass冗長コード
        data.listPos += 2;

        // SCPコード種別
        string type = data.list[data.listPos];
        data.listPos++;

        switch (type)
        {
            // SPEED reads no further tokens and only falls through to ending the line.
            case "SPEED":
                break;

            case "ON":
                Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
                // ON shows the cursor at the coordinates already stored in GlobalParam and reads
                // no position from the script.
                Scene_Battle_Behaviour.R.mapCursor.SetPosition(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
                Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(true);
                break;

            case "OFF":
                Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
                Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);
                break;


            case "bCHARA":
            case "bPOS":

                {
                    int x;
                    int y;
                    if (type == "bCHARA")
                    {
                        SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                        data.listPos++;
                        x = 0;
                        y = 0;
                    }
                    else
                    {
                        x = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                        data.listPos++;
                        y = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                        data.listPos++;
                    }

                    // If the cursor is already on the target, the line ends without moving
                    // anything or touching the camera.
                    if (SingletonMonoBehaviour<GlobalParam>.I.s.CslX == x && SingletonMonoBehaviour<GlobalParam>.I.s.CslY == y)
                    {
                        break;
                    }

                    //1目盛ずつ移動
                    int dist_x = x - SingletonMonoBehaviour<GlobalParam>.I.s.CslX;
                    int dist_y = y - SingletonMonoBehaviour<GlobalParam>.I.s.CslY;
                    // The cursor steps along the axis with the larger distance, and X moves first
                    // on a tie. Example: from (2,5) to (6,3), dist is (4,-2), so CslX becomes 3.
                    // From (4,4) to (6,2), the tie moves CslX to 5.
                    if (Mathf.Abs(dist_x) > Mathf.Abs(dist_y))
                    {
                        if (dist_x > 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslX += 1;
                        }
                        if (dist_x < 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslX -= 1;
                        }
                    }
                    else if (Mathf.Abs(dist_y) > Mathf.Abs(dist_x))
                    {
                        if (dist_y > 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslY += 1;
                        }
                        if (dist_y < 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslY -= 1;
                        }
                    }
                    else
                    {
                        if (dist_x > 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslX += 1;
                        }
                        if (dist_x < 0)
                        {
                            SingletonMonoBehaviour<GlobalParam>.I.s.CslX -= 1;
                        }
                    }
                    Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

                    // If this step reaches the target, the line ends here.
                    if (SingletonMonoBehaviour<GlobalParam>.I.s.CslX == x && SingletonMonoBehaviour<GlobalParam>.I.s.CslY == y)
                    {
                        break;
                    }

                    // Rewinding and returning without setting end keeps the line pending, so the
                    // next call re-reads the type and target and takes one more step.
                    data.listPos = start_pos;
                    return 0;
                }
            case "SET":
                // SET writes the stored coordinates in one jump and does not update the map cursor
                // or camera here.
                SingletonMonoBehaviour<GlobalParam>.I.s.CslX = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                data.listPos++;
                SingletonMonoBehaviour<GlobalParam>.I.s.CslY = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                data.listPos++;
                break;

            default:
                // An unknown command is only logged, and the line still ends.
                Debug.LogError("NONE define type::" + type);
                break;
        }

        data.state = eScpLineState.end;
        return 0;
    }

}
