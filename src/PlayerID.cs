/// <summary>
/// Four player slots, numbered zero to three.
/// </summary>
public enum PlayerID
{
    One,
    Two,
    Three,
    Four
}
