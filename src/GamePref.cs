using UnityEngine;

// The player's coin total, kept in PlayerPrefs.
public static class GamePref {

	static string Coin_pref="GP.c";

	public static int getCoin()
	{
		return PlayerPrefs.GetInt(Coin_pref,0);
	}

	public static void addCoin(int value)
	{
		PlayerPrefs.SetInt(Coin_pref,getCoin()+value);
		PlayerPrefs.Save();
	}
}
