/*
 * Evaluates a three-token condition (left value, operator, right value) and returns whether it
 * holds.
 */
using lorriMex;

public class ScpFuncIF
{
    public bool func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];

        // 左項
        int left_param = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
        data.listPos++;

        // 計算種別
        string calc_type = data.list[data.listPos];
        data.listPos++;

        // 右項
        int right_param = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
        data.listPos++;

        // ifの結果
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_OK))
        {
            return (left_param == right_param);
        }
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_ROBIG))
        {
            // ROBIG means left <= right. LBIG and RBIG below are the strict forms: with left 3 and
            // right 5, RBIG is true and LBIG is false.
            return (left_param <= right_param);
        }
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_LOBIG))
        {
            return (left_param >= right_param);
        }
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_NG))
        {
            return (left_param != right_param);
        }
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_RBIG))
        {
            return (left_param < right_param);
        }
        if (calc_type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_LBIG))
        {
            return (left_param > right_param);
        }

        // An unrecognised operator makes the condition false. Either way, listPos is left after
        // the right operand.
        return false;
    }
}
