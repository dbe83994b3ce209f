/// <summary>
/// Keys for stored float values: a default, experience and total dance time.
/// </summary>
public enum FloatKeys
{
    DefaultFloat,
    Experience,
    TotalDanceTime
}
