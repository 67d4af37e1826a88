/*
 * Thin wrappers around Unity's Resources API. Each load first passes the path, prefixed with the
 * call's name, to rDebug.Log_Resource, then forwards to Resources. The untyped overloads delegate
 * to the generic ones with UnityEngine.Object, so each logs once. The unload calls forward without
 * logging.
 */
using System;
using UnityEngine;
    
namespace lorriMex
{
    public class rResources
    {
        /// <summary>
        /// The path is relative to a Resources folder, without a file extension; Resources.Load
        /// returns null when nothing of type T is found there.
        /// </summary>
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            rDebug.Log_Resource("Resources.Load::"+path);
            return Resources.Load<T>(path);
        }
    
        public static UnityEngine.Object Load(string path)
        {
            return Load<UnityEngine.Object>(path);
        }

        public static UnityEngine.Object Load(string path, Type systemTypeInstance)
        {
            rDebug.Log_Resource("Resources.Load::"+path);
            return Resources.Load(path, systemTypeInstance);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : UnityEngine.Object 
        {
            rDebug.Log_Resource("Resources.LoadAsync::"+path);
            return Resources.LoadAsync<T>(path);
        }
    
        public static ResourceRequest LoadAsync(string path)
        { 
            return LoadAsync<UnityEngine.Object>(path);
        }
        
        public static AsyncOperation UnloadUnusedAssets()
        {
            return Resources.UnloadUnusedAssets();
        }

        public static void UnloadAsset(UnityEngine.Object assetToUnload)
        {
            Resources.UnloadAsset(assetToUnload);
        }
    }
}
