// Stand-in for Steamworks.NET: ELeaderboardUploadScoreMethod.
namespace Steamworks;

public enum ELeaderboardUploadScoreMethod
{
	k_ELeaderboardUploadScoreMethodNone = 0,
	k_ELeaderboardUploadScoreMethodKeepBest = 1,
	k_ELeaderboardUploadScoreMethodForceUpdate = 2,
}
