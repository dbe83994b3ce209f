/// <summary>
/// Three border colour choices: Yellow, Red and Green, numbered zero to two.
/// </summary>
public enum BorderColorType
{
    Yellow,
    Red,
    Green,
}
