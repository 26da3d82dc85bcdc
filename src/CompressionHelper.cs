using System.IO;
using System.IO.Compression;

/// <summary>
/// Compresses the saved table before SaveData stores it as Base64. DecompressBytes is the exact
/// inverse of CompressBytes.
/// </summary>
public static class CompressionHelper
{
	public static byte[] CompressBytes(byte[] data)
	{
		MemoryStream output = new MemoryStream();
		using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
		{
			gzip.Write(data, 0, data.Length);
		}
		return output.ToArray();
	}

	public static byte[] DecompressBytes(byte[] data)
	{
		MemoryStream output = new MemoryStream();
		using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
		{
			gzip.CopyTo(output);
		}
		return output.ToArray();
	}
}
