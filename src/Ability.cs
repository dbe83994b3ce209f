/// <summary>
/// Special abilities, from NORMAL through MAX_PEOPLE, each a distinct enum value.
/// </summary>
public enum Ability
{
    NORMAL,
    ROUND_CAMERA,
    PIXELATE,
    REMOVE_PEOPLE,
    SPEED_UP,
    ADDITIONAL_LIVE,
    WEALTHY,
    BEND,
    BLIND,
    DISCO_SHAKING,
    MAX_PEOPLE
}
