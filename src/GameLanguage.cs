/*
 * Maps text keys to English display strings. getText indexes the table directly, so an unknown key
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;

public static class GameLanguage {

	static Dictionary<string,string> texts=new Dictionary<string,string>{
		{"ShopWeaponArcherName","Archer"},
		{"ShopWeaponAxeName","Axe"},
		{"ShopWeaponKnifeName","Knife"},
		{"ShopWeaponTenisName","Tennis"},
		{"ShopWeaponSpearName","Spear"},
		{"ShopWeaponGrenadeName","Grenade"},
		{"ShopWeaponPropertyPowerTypeNumber","Number"},
		{"ShopWeaponPropertyPowerTypeDamage","Damage"},
	};

	public static string getText(string key)
	{
		return texts[key];
	}
}
