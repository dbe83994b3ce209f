// Stand-in for Steamworks.NET: SteamRemoteStorage, the current user's cloud files (kept in process).
using System;

namespace Steamworks;

public static class SteamRemoteStorage
{
	static System.Collections.Generic.Dictionary<string, byte[]> Files => SteamStandIn.CurrentUser.Files;

	public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
	{
		if (cubData < 0 || cubData > pvData.Length)
			return false;
		Files[pchFile] = pvData[..cubData];
		return true;
	}

	// The number of bytes read, 0 when the file does not exist.
	public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
	{
		if (!Files.TryGetValue(pchFile, out byte[] data))
			return 0;
		int count = Math.Min(data.Length, Math.Min(cubDataToRead, pvData.Length));
		Array.Copy(data, pvData, count);
		return count;
	}

	public static bool FileExists(string pchFile) => Files.ContainsKey(pchFile);
	public static bool FileDelete(string pchFile) => Files.Remove(pchFile);
	public static int GetFileSize(string pchFile) => Files.TryGetValue(pchFile, out byte[] data) ? data.Length : 0;
}
