/// <summary>
/// How a ring turns; serialised in the level data by its number.
/// </summary>
public enum MovementType
{
    ALWAYS_CONST,
    SLOW_DOWN_RETURN_BACK_AT_180,
    SLOW_DOWN_RETURN_BACK_AT_360,
    SLOW_DOWN_CONTINUE_ROTATE_AT_180,
    SLOW_DOWN_CONTINUE_ROTATE_AT_360
}
