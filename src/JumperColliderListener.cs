using UnityEngine;

// Used to simplify animation THROWING Errors, it might look stupid to have an entire script just for an empty gameobject, but without it, when we play the destroy
// animation and the object is destroyed by air, then Unity complains that the gameobject itself doesn't have the script. This ensures that it has the script
// all the time even if the object literally don't exist anymore.
public class JumperColliderListener : MonoBehaviour
{
	
}
