/*
 * Holds a mutable enable flag, score and string; Initialize returns all three to their defaults.
 */
using lorriMex;
using UnityEngine;

public class AIScoreTmp
{
    public bool param_enable = false;
    public int param_score = 0;
    public string param_string = null;

    public void Initialize()
    {
        param_enable = false;
        param_score = 0;
        param_string = null;
    }
}
