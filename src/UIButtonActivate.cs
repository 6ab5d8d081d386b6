using UnityEngine;

/// <summary>
/// Very simple script that can enable or disable a game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Target game object to activate or deactivate.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// New state for the game object.
	/// </summary>

	public bool state = true;

	void OnClick()
	{
		// Sets the fixed state on every click, so repeated clicks don't toggle. With no target, a
		// click does nothing.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
