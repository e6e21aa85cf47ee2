using UnityEngine;

/// <summary>
/// Battle-scene holder for key combos; playerAnimationMecanim looks it up, and nothing is called on
/// it yet.
/// </summary>
public class KeyComboMngr : MonoBehaviour
{
}
