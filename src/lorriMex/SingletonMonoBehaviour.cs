/*
 * Keeps one static instance per component type T in I. Awake claims the slot or destroys a
 * duplicate, and OnDestroy or OnApplicationQuit call the OnSelfDestroy hook and clear the slot.
 */
using UnityEngine;

namespace lorriMex
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T I;
		public static bool IsActive() { return I != null; }

		protected virtual void OnDestroy()
		{
			if (I != null && I == this) {
				OnSelfDestroy();
				I = null;
			}
		}

		protected virtual void OnApplicationQuit()
		{
			if (I != null && I == this) {
				OnSelfDestroy();
			}
			I = null;
		}

		protected void Awake()
		{
			if (I != null && I != this) {
				Debug.LogError(typeof(T) + " は既に static instance が存在しています");
				lorriMex.RLib.Destroy(this, 0);
				return;
			}
			if (I == null) {
				// The slot is filled by searching the scene for a T rather than by casting this,
				// so with several T objects present the one found may be another one.
				I = FindObjectOfType(typeof(T)) as T;
				if (I == null) {
					Debug.LogError(typeof(T) + " は Scene 上にいません");
				}
				OnSelfAwake();
			}
		}

		protected virtual void OnSelfAwake()
		{

		}
		protected virtual void OnSelfDestroy()
		{

		}
	}
}
