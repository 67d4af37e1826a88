/*
 * Stores the current token as ScpManager.JumpScp and ends the line, without the two-token skip.
 */
using lorriMex;

public class ScpFuncJmp
{
    public int func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];
        SingletonMonoBehaviour<ScpManager>.I.JumpScp = data.list[data.listPos];
        data.listPos++;
        data.state = eScpLineState.end;

        // 止まらず次の取得へ行く
        return 0;
    }
}
