// Stand-in for Steamworks.NET: EChatRoomEnterResponse.
namespace Steamworks;

/// <summary>
/// Steamworks.NET defines more responses.
/// </summary>
public enum EChatRoomEnterResponse
{
	k_EChatRoomEnterResponseSuccess = 1,
	k_EChatRoomEnterResponseDoesntExist = 2,
	k_EChatRoomEnterResponseNotAllowed = 3,
	k_EChatRoomEnterResponseFull = 4,
}
