/// <summary>
/// Delegate receiving the new rank and an integer isGreater flag.
/// </summary>
public delegate void OnRankUpdated(int newRank, int isGreater);
