/* @desc Abilities the player can unlock (the argument of EventManager.onPlayerAbilityUnlock); none is named yet
 */
public enum AbilityId
{
}
