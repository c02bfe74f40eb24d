/// <summary>
/// Declares the enumerations for game state, play mode and animation kinds. Each member takes its
/// default integer value, counting up from zero.
/// </summary>
public enum State
{
    IDLE,
    SHOOTING,
    NOTREADY
}
public enum Mode
{
    TRIAL,
    CHALLENGE
}
public enum AnimationType
{
    NONE,
    IDDLE,
    MIDDLE_0,
    MIDDLE_1,
    MIDDLE_2,
    LEFT_CLOSE_0,
    LEFT_CLOSE_1,
    LEFT_CLOSE_2,
    LEFT_FAR_0,
    LEFT_FAR_1,
    LEFT_FAR_2,
    RIGHT_CLOSE_0,
    RIGHT_CLOSE_1,
    RIGHT_CLOSE_2,
    RIGHT_FAR_0,
    RIGHT_FAR_1,
    RIGHT_FAR_2,
    RIGHT_FAR_3,
    LEFT_FAR_3
}
