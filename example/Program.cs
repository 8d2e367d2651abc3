// The start: does the Unity player's part for the game's scripts.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Out.WriteLine("no scene yet");
	}
}
