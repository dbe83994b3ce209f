// Stand-in for Steamworks.NET: UserAchievementStored_t, a callback.
namespace Steamworks;

public struct UserAchievementStored_t
{
	public ulong m_nGameID;
	public string m_rgchAchievementName;
	public uint m_nCurProgress, m_nMaxProgress;
}
