/// <summary>
/// Delegate invoked with the Person whose move has just ended.
/// </summary>
public delegate void OnMoveEnded(Person p);
