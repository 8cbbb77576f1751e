/* @desc Something the player can interact with while in its range
 */
public interface IInteractable
{
    bool CanInteract();
    void Interact();
    void OnInteractionRangeEntered();
    void OnInteractionRangeExited();
}
