/// <summary>
/// Indexes into ObjectPoolManager's effect pools.
/// </summary>
public enum EEffectState
{
    EXPLOSION_BOSS,
    EXPLOSION_ENEMY
}

public enum EffectType
{
    Explosion = 0
}

/// <summary>
/// Indexes into ObjectPoolManager's enemy attack pools.
/// </summary>
public enum IngameEnemyName
{
    CutenessNuclearFallout
}

public enum EBossState
{
    Null,
    Idle,
    AlmostMad,
    Mad,
    Dead
}
