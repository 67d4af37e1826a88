/*
 * Runs one bustup script command, then sets the line state to end when it is finished. After two
 * leading tokens, the line has an optional LEFT or RIGHT token, then a command name and its
 * arguments. Commands whose names start with b run over several calls: on the first, active call
 * they start the animation, set the state to check, rewind listPos to where the line began and
 * return. Later calls re-parse the line and wait until the side stops animating. Bustups are drawn
 * only while the bustup view option is 0; otherwise the command is read and ends without showing
 * anything. Every path returns 0, and progress is reported through data.state.
 */
using UnityEngine;

//ブストアップ処理
public class ScpFuncBup
{
    public int func(ScpCopyData scp_data, int line_pos)
    {
        // pos_no records where this line's tokens start, so a multi-call command can rewind and
        // re-parse them next time.
        ScpLineData data = scp_data.line[line_pos];
        int pos_no = data.listPos;
        data.listPos += 2;
        int faceNo = 0;
        // Left is the default when no position token is given.
        eScpBustupDirect direct = eScpBustupDirect.L;
        BustupLabel bustupLabel = BustupLabel.NONE;
        string cmd;

        //位置.
        cmd = data.list[data.listPos];
        data.listPos++;
        if (cmd == "LEFT")
        {			
            direct = eScpBustupDirect.L;
        }
        else if (cmd == "RIGHT")
        {			
            direct = eScpBustupDirect.R;
        }
        else
        {
            // The token was not a position, so the index steps back and the same token is read as
            // the command.
            data.listPos--;
        }

        //コマンド.
        string command = data.list[data.listPos];
        data.listPos++;
        switch (command)
        {
            //表情を変更
            case "FACE":
                // GetParam reads the value at the current index, and the explicit increment moves
                // past it.
                faceNo = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                data.listPos++;

                if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                {
                    lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetFaceNo(direct, faceNo);
                }
                break;

            //ブストアップを表示
            case "bMOVE_IN":
                {
                    // The script gives a character name, which the database maps to a bustup
                    // label.
                    string character_name = data.list[data.listPos];
                    data.listPos++;
                    bustupLabel = ExcelDBController.GetDataBustup(character_name).BustupLabel;

                    faceNo = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // Rewinds listPos whatever the state, so every call re-reads the same
                    // arguments.
                    data.listPos = pos_no;
                    // The first call starts the in-animation and waits; it passes false, so the
                    // animation is not skipped.
                    if (data.state == eScpLineState.active)
                    {
                        if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetBustup(direct, bustupLabel, faceNo, false);
                            // Check state makes the next call take the waiting branch below.
                            data.state = eScpLineState.check;
							return 0;
                        }
                    }
                    else
                    {
                        // Once the side has stopped animating, the break reaches the end state;
                        // while it still animates, the line is polled again.
                        if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsBustUpAnimation(direct) == false)
                        {
                            break;
                        }
                        return 0;
                    }
                }
                // When the option hides bustups, the active call reaches here and the command ends
                // at once.
                break;

            //ブストアップを非表示
            case "bMOVE_OUT":
                // Same two-phase pattern as bMOVE_IN, using the exit animation.
                data.listPos = pos_no;
                if (data.state == eScpLineState.active)
                {
                    if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                    {
                        lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEndAnimation(direct, false);
                        data.state = eScpLineState.check;
						return 0;
                    }
                }
                else
                {
                    // After the exit animation finishes, the character objects on that side are
                    // removed in the same call that ends the line.
                    if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsBustUpAnimation(direct) == true)
                    {
                        return 0;
                    }
                    lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.DeleteObject(direct);
                }
                break;


            //ブストアップを表示
            case "IN":
                {
                    string character_name = data.list[data.listPos];
                    data.listPos++;
                    bustupLabel = ExcelDBController.GetDataBustup(character_name).BustupLabel;

                    faceNo = lorriMex.SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                    {
                        lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetBustup(direct, bustupLabel, faceNo, true);
                    }
                }
                break;

            //ブストアップを非表示
            case "OUT":
                if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                {
                    // Starts a skipped exit animation, then removes the side's objects straight
                    // away.
                    lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEndAnimation(direct, true);
                    lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.DeleteObject(direct);
                }
                break;

            //アクティブの設定
            case "ACTIVE":
                {
                    // TRUE shows the side at full color and FALSE greys it; any other token leaves
                    // the color as it is.
                    string active = data.list[data.listPos];
                    data.listPos++;

                    if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                    {
                        if (active == "TRUE")
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(direct, Color.white);
                        }
                        if (active == "FALSE")
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(direct, Color.gray);
                        }
                    }
                }
                break;

            //アクティブの設定
            case "ACTIVE_CHANGE":
                {
                    // Swaps both sides between white and gray on their own terms: a white side
                    // becomes gray and a gray side becomes white. A side with any other color is
                    // left as it is.
                    string active = data.list[data.listPos];
                    data.listPos++;

                    if (StaticParam.GetOption(OptionLabel.OPTION_BUSTUP_VIEW) == 0)
                    {
                        if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.GetColor(eScpBustupDirect.L) == Color.white)
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(eScpBustupDirect.L, Color.gray);
                        }
                        else if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.GetColor(eScpBustupDirect.L) == Color.gray)
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(eScpBustupDirect.L, Color.white);
                        }

                        if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.GetColor(eScpBustupDirect.R) == Color.white)
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(eScpBustupDirect.R, Color.gray);
                        }
                        else if (lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.GetColor(eScpBustupDirect.R) == Color.gray)
                        {
                            lorriMex.SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetColor(eScpBustupDirect.R, Color.white);
                        }
                    }
                }
                break;			
			
            default:
                // Unknown commands are logged but still end the line, so the script does not
                // stall.
                Debug.LogError("NONE define type::" + command);
                break;
        }
        data.state = eScpLineState.end;
        return 0;
    }
}
