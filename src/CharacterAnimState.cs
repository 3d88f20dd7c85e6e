/// <summary>
/// The animator state a character was last sent to.
/// </summary>
public enum CharacterAnimState
{
    idle,
    fire,
    fly
}
