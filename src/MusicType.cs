/// <summary>
/// Music tracks: a default track plus ten per-level tracks numbered one to ten.
/// </summary>
public enum MusicType
{
    DEFAULT,
    LEVEL_1,
    LEVEL_2,
    LEVEL_3,
    LEVEL_4,
    LEVEL_5,
    LEVEL_6,
    LEVEL_7,
    LEVEL_8,
    LEVEL_9,
    LEVEL_10,
}
