// Stand-in for Steamworks.NET: SteamUtils, reading avatar images (each a blank 64x64 RGBA placeholder).
namespace Steamworks;

public static class SteamUtils
{
	const int Size = 64;

	static bool IsImage(int iImage) => iImage > 0 && iImage <= SteamStandIn.Users.Count;

	// Fills the buffer with opaque grey; fails for a bad handle or a short buffer.
	public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
	{
		if (!IsImage(iImage) || nDestBufferSize < 4 * Size * Size || pubDest.Length < 4 * Size * Size)
			return false;
		for (int i = 0; i < 4 * Size * Size; i++)
			pubDest[i] = (byte)(i % 4 == 3 ? 255 : 128);
		return true;
	}
}
