using System.IO;
using System.IO.Compression;

namespace lorriMex
{
	/// <summary>
	/// GZip圧縮・展開
	/// </summary>
	public static class GZipFile
	{
		// 圧縮
		public static byte[] Compress(byte[] data)
		{
			using (MemoryStream output = new MemoryStream())
			{
				// The GZip stream must be closed before reading, so its footer is written.
				using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
				{
					gzip.Write(data, 0, data.Length);
				}
				return output.ToArray();
			}
		}

		// 展開
		public static byte[] Decompress(byte[] data)
		{
			using (MemoryStream input = new MemoryStream(data))
			using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				gzip.CopyTo(output);
				return output.ToArray();
			}
		}
	}
}
