// Stand-in for the Google Play games multiplayer service (GoogleGPGS): only leaving a room.
using System;

public class GoogleGPGS
{
	static GoogleGPGS instance;
	public string room;
	public static GoogleGPGS Instance() => instance ??= new GoogleGPGS();
	public void LeaveRoom(string roomId)
	{
		Console.WriteLine("GoogleGPGS: left room " + roomId);
		room = null;
	}
}
