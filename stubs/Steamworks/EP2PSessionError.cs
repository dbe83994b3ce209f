// Stand-in for Steamworks.NET: EP2PSessionError.
namespace Steamworks;

public enum EP2PSessionError
{
	k_EP2PSessionErrorNone = 0,
	k_EP2PSessionErrorDestinationNotLoggedIn = 3,
}
