/// <summary>
/// 剑士：走到主角面前用剑攻击（见 SwordmanAttack），不发射武器
/// </summary>
public class SwordmanRole : RoleBase
{
}
