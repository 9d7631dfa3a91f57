/// <summary>
/// Indexes into AudioManager's sfx clips, in the clip order of the scene.
/// </summary>
public static class AudioName
{
    public enum SFX
    {
        TANK_DAMAGED = 2,
        BOSS_DESTROYED_REPEATLY = 3,
        WARNING = 14
    }
}

public enum ESfxList
{
    BOSS_DAMAGED = 6,
    BOSS_DEAD = 7,
    ANIMAL_CRY = 8
}

public enum SFXType
{
    Kill = 10
}

/// <summary>
/// Passed to PlaySfxByIndex without a cast, so these are int constants.
/// </summary>
public static class EFxIndex
{
    public const int Sfx_Btn = 5;
    public const int Sfx_Get_Item = 16;
}
