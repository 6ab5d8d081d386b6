using UnityEngine;

/// <summary>
/// The player's settings and progress, kept in PlayerPrefs, and the choices that carry from the menu
/// into gameplay.
/// </summary>
public static class Level {

	public static int map;
	public static int route;
	public static int multiplayer;
	public static int loadGame;

	public static int GetDrivingMode() { return PlayerPrefs.GetInt("DrivingMode", 0); }
	public static void SetDrivingMode(int v) { PlayerPrefs.SetInt("DrivingMode", v); }

	public static int GetSpeed() { return PlayerPrefs.GetInt("Speed", 0); }
	public static void SetSpeed(int v) { PlayerPrefs.SetInt("Speed", v); }

	public static int GetGear() { return PlayerPrefs.GetInt("Gear", 0); }
	public static void SetGear(int v) { PlayerPrefs.SetInt("Gear", v); }

	public static int GetAutoStartEngine() { return PlayerPrefs.GetInt("AutoStartEngine", 0); }
	public static void SetAutoStartEngine(int v) { PlayerPrefs.SetInt("AutoStartEngine", v); }

	public static float GetSensitivity() { return PlayerPrefs.GetFloat("Sensitivity", 1.0f); }
	public static void SetSensitivity(float v) { PlayerPrefs.SetFloat("Sensitivity", v); }

	public static int GetVehicle() { return PlayerPrefs.GetInt("Vehicle", 0); }
	public static void SetVehicle(int v) { PlayerPrefs.SetInt("Vehicle", v); }

	public static int GetTotalXP() { return PlayerPrefs.GetInt("TotalXP", 0); }
	public static void SetTotalXP(int v) { PlayerPrefs.SetInt("TotalXP", v); }

	public static int GetFbShareUnlockVehicle() { return PlayerPrefs.GetInt("FbShareUnlockVehicle", 0); }
	public static void SetFbShareUnlockVehicle(int v) { PlayerPrefs.SetInt("FbShareUnlockVehicle", v); }

	public static int GetPurchasedVehicle(int id) { return PlayerPrefs.GetInt("PurchasedVehicle" + id, 0); }
	public static void SetPurchasedVehicle(int id, int v) { PlayerPrefs.SetInt("PurchasedVehicle" + id, v); }

	/// <summary>
	/// 0 locked, 1 unlocked, 2 done; route 0 of map 0 is open from the start.
	/// </summary>
	public static int GetRoutesInfo(int m, int r) { return PlayerPrefs.GetInt("Route" + m + "_" + r, (m == 0 && r == 0) ? 1 : 0); }
	public static void SetRoutesInfo(int m, int r, int v) { PlayerPrefs.SetInt("Route" + m + "_" + r, v); }

	/// <summary>
	/// 0 for a low-end device, under 1024 MB of memory, else 1.
	/// </summary>
	public static int GetDeviceRange() {
		if(SystemInfo.systemMemorySize < 1024)
			return 0;
		return 1;
	}
}
