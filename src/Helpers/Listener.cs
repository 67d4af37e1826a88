/*
 * Creates a listener only when the ref is null, and disposes one before resetting the ref to
 * default.
 */
using System;

namespace Helpers
{
	public static class Listener
	{
		public static void Create<T>(ref T listener) where T : new()
		{
			if (listener == null)
			{
				listener = new T();
			}
		}

		public static void Dispose<T>(ref T listener) where T : IDisposable
		{
			if (listener != null)
			{
				listener.Dispose();
			}

			listener = default(T);
		}
	}
}
