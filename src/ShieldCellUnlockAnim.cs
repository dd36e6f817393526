/*
 * Relays the unlock animation's end to its assigned ShieldCell so it refreshes.
 */
using UnityEngine;

public class ShieldCellUnlockAnim : MonoBehaviour
{
    public ShieldCell ShieldCell;
    
    
    //动画结束
    public void PlayAnimEnd()
    {
        ShieldCell.PlayUnlockAnimEnd();
    }
}
