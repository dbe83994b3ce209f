// Stand-in for Steamworks.NET: FavoritesListChanged_t, a callback.
namespace Steamworks;

public struct FavoritesListChanged_t
{
}
