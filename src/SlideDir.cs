/// <summary>
/// Slide gesture directions, with Unknown as the zero default.
/// </summary>
public enum SlideDir
{
    Unknown,
    Left,
    Right,
    Up,
    Down
}
