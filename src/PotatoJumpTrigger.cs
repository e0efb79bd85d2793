using UnityEngine;

/// <summary>
/// Plays the bounce and top-of-jump sounds positioned at this object.
/// </summary>
public class PotatoJumpTrigger : MonoBehaviour {

    private void Bounce()
    {
        // Bounce sound when potato comes into contect with tyre
        MasterAudio.PlaySound3DAtTransform("Bounce", transform); 

    }

    private void AtTop()
    {
        // Weeee....
        MasterAudio.PlaySound3DAtTransform("Wheee", transform);
    }

}
