using UnityEngine;

/* @desc The player's sword: a melee weapon whose blade grows longer at each stage change
 */
public class Sword : BaseWeapon
{
    public float _growLength = 0.5f;                // Length the blade gains with each Grow

    // @desc Lengthen the blade one step
    public void Grow()
    {
        Vector3 scale = transform.localScale;
        scale.x += _growLength;
        transform.localScale = scale;
    }
}
