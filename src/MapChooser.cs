/*
 * Cycles through the maps array, hiding the current map, showing its neighbour and storing the new
 * index in Level.map.
 */
using UnityEngine;

public class MapChooser : MonoBehaviour {
    public GameObject[] maps;
	private int currMap;

	public void NextMap() {
		maps[currMap].SetActive(false);
		currMap = (currMap+1)%maps.Length;
		maps[currMap].SetActive(true);
		Level.map = currMap;
	}

	public void PrevMap() {
		maps[currMap].SetActive(false);
		currMap = mod(currMap-1, maps.Length);
		maps[currMap].SetActive(true);
		Level.map = currMap;
	}

	private int mod(int x, int m) {
		// C# % keeps the sign of x, so mod(-1, 3) = (-1+3)%3 = 2 and stepping back from index 0
		// wraps to the last map.
		return (x%m + m)%m;
	}
}
