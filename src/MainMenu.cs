using UnityEngine;

public class MainMenu : MonoBehaviour {

	void Start () {
		// MapChooser opens on its first map, so the chosen map starts there too.
		Level.map = 0;
		// The menu starts single-player games; the lobby sets multiplayer after this.
		Level.multiplayer = 0;
	}

	public static void StartGame () {
		Level.loadGame = 1;
		Application.LoadLevel("LoadGameplay");
	}
}
