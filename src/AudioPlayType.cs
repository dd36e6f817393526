/// <summary>
/// 音效类型
/// </summary>
public enum AudioPlayType
{
    EnemyBeHitDead,
    /// <summary>
    /// GameControl.Fail plays this when the player dies.
    /// </summary>
    PlayerBeHitDead,
    PlayerBeHitNoDead,
    WeaponCreateArrow,
    WeaponCreateFireball,
    WeaponCreateSpear,
    WeaponHitBody,
    WeaponHitHead,
    FireballHit
}
