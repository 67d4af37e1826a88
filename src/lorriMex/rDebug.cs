/*
 * Logging entry points split by channel; every body is empty, so calls to them, including the
 * resource loaders' calls, produce no output.
 */
using lorriMex;
using UnityEngine;

namespace lorriMex
{ 
    public static class rDebug
    {
        public static void Log(string s, Object o = null)
        {
        }
        public static void Log_Scp(string s)
        {
        }
        public static void Log_Resource(string s)
        {
        }
        public static void Log_Sound(string s)
        {
        }
        public static void Log_Purple(string s)
        {
        }
        public static void Log_Tmp(string s)
        {
        }
    }
}
