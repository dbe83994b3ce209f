using Steamworks;

/// <summary>
/// The platform's file calls over Steam Cloud (SteamRemoteStorage). Move and copy read the whole
/// source file and write it under the new name.
/// </summary>
public class SteamCloud
{
    public bool IsFileExists(string filePath)
    {
        return SteamRemoteStorage.FileExists(filePath);
    }

    /// <summary>
    /// data is null when the file does not exist or cannot be read whole.
    /// </summary>
    public bool ReadFile(string filePath, out byte[] data)
    {
        data = null;
        if (!SteamRemoteStorage.FileExists(filePath))
            return false;

        byte[] buffer = new byte[SteamRemoteStorage.GetFileSize(filePath)];
        if (SteamRemoteStorage.FileRead(filePath, buffer, buffer.Length) != buffer.Length)
            return false;
        data = buffer;
        return true;
    }

    public bool WriteFile(string filePath, byte[] data)
    {
        return data != null && SteamRemoteStorage.FileWrite(filePath, data, data.Length);
    }

    public void DeleteFile(string filePath)
    {
        SteamRemoteStorage.FileDelete(filePath);
    }

    public void MoveFile(string srcFilePath, string dstFilePath)
    {
        if (srcFilePath != dstFilePath && CopyFileData(srcFilePath, dstFilePath))
            DeleteFile(srcFilePath);
    }

    public void CopyFile(string srcFilePath, string dstFilePath)
    {
        CopyFileData(srcFilePath, dstFilePath);
    }

    bool CopyFileData(string srcFilePath, string dstFilePath)
    {
        byte[] data;
        return ReadFile(srcFilePath, out data) && WriteFile(dstFilePath, data);
    }
}
