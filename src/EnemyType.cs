/// <summary>
/// 敌人类型，顺序与 DataManager.GetEnemyCreateType 的区间一致（boss.txt 的类型列按此转换）
/// </summary>
public enum EnemyType
{
    Archer,
    Caster,
    Swordman,
    ArcherHelmet,
    CasterHelmet,
    Fireball,
    CasterShield,
    SwordmanShield,
    CasterHelmetShield,
    FireballFlicker
}
