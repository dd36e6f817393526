/*
 * SkinManager calls ChangeSkin on each of these it finds; the base version does nothing.
 */
using UnityEngine;

public class SkinBase : MonoBehaviour
{
    public virtual void ChangeSkin()
    {
    }
}
