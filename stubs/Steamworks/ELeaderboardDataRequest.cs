// Stand-in for Steamworks.NET: ELeaderboardDataRequest.
namespace Steamworks;

/// <summary>
/// Steamworks.NET also has Users.
/// </summary>
public enum ELeaderboardDataRequest
{
	k_ELeaderboardDataRequestGlobal = 0,
	k_ELeaderboardDataRequestGlobalAroundUser = 1,
	k_ELeaderboardDataRequestFriends = 2,
}
