/*
 * Holds two inspector-assigned UILabel references, name and xps.
 */
using UnityEngine;

public class PlayerGUI : MonoBehaviour {

	public UILabel name;
	public UILabel xps;

}
