/// <summary>
/// Logo display states: one per letter, then all letters, then all white.
/// </summary>
public enum LogoState
{
    M,
    A,
    S,
    K,
    Y,
    ALL,
    ALL_WHITE
}
