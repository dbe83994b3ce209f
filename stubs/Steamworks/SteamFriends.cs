// Stand-in for Steamworks.NET: SteamFriends, names, avatars and the overlay.
namespace Steamworks;

public static class SteamFriends
{
	public static string GetPersonaName() => SteamStandIn.CurrentUser.Name;
	public static string GetFriendPersonaName(CSteamID steamIDFriend) => SteamStandIn.User(steamIDFriend)?.Name ?? "[unknown]";
	// An image handle for SteamUtils (a 64x64 placeholder per user), 0 for an unknown id.
	public static int GetMediumFriendAvatar(CSteamID steamIDFriend) => SteamStandIn.User(steamIDFriend)?.AvatarImage ?? 0;
	public static void ActivateGameOverlay(string pchDialog) => Open().OverlayDialog = pchDialog;
	public static void ActivateGameOverlayToWebPage(string pchURL) => Open().OverlayURL = pchURL;

	static SteamStandInUser Open()
	{
		var user = SteamStandIn.CurrentUser;
		if (!user.OverlayActive)
			SteamStandIn.Post(user, new GameOverlayActivated_t { m_bActive = 1 });
		user.OverlayActive = true;
		return user;
	}
}
