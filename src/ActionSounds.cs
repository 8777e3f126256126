using UnityEngine;

/// <summary>
/// The clips a character plays for its actions; every spell plays magic.
/// </summary>
public class ActionSounds : MonoBehaviour
{
	public AudioClip magic;
}
