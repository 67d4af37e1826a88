using UnityEngine;

namespace lorriMex
{
    public static class rLanguageSettings
    {
        /// <summary>
        /// Process-wide mutable setting, defaulting to Japanese.
        /// </summary>
        public static rLanguageType language = rLanguageType.JA;
    }

    public enum rLanguageType
    {
        JA,
        EN,
    }
}
