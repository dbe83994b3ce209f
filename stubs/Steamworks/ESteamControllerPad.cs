// Stand-in for Steamworks.NET: ESteamControllerPad.
namespace Steamworks;

public enum ESteamControllerPad
{
	k_ESteamControllerPad_Left = 0,
	k_ESteamControllerPad_Right = 1,
}
