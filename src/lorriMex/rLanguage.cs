/*
 * Lists the two language codes, JA and EN.
 */
using UnityEngine;

namespace lorriMex
{
    public enum rLanguageType
    {
        JA,
        EN,
    }
}
