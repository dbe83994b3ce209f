// Stand-in for Steamworks.NET: one leaderboard of the in-process backend, sorted descending (rank 1 = highest score).
using System.Collections.Generic;
using System.Linq;

namespace Steamworks;

internal sealed class SteamStandInLeaderboard
{
	public SteamLeaderboard_t Handle;
	public string Name;
	// One entry per user, in the order they first uploaded (which breaks ties).
	public readonly List<(ulong user, int score, int[] details)> Entries = new();

	public List<(ulong user, int score, int[] details)> Ranked() { return Entries.OrderByDescending(e => e.score).ToList(); }

	// 1-based global rank of user, 0 when the user has no entry.
	public int RankOf(ulong user) { return Ranked().FindIndex(e => e.user == user) + 1; }
}
