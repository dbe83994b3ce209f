/// <summary>
/// Four input buttons: two movement directions, accept and cancel.
/// </summary>
public enum ButtonID
{
    MoveLeft,
    MoveRight, 
    Accept,
    Cancel 
}
