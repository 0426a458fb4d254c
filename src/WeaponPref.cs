/*
 * Holds the static weapon catalog and stores ownership and the equipped weapon in PlayerPrefs. One
 * int key holds the equipped weapon's ID, which defaults to 0. A per-weapon key, made from a
 * prefix plus the prefab file name, marks ownership with 1. Coin balances go through GamePref.
 */
using UnityEngine;

public static class WeaponPref {
	
	static string Weapon_pref="WP.a";
	static string Weapon_Takeown_pref="WP.t";
	
	public class WeaponProperty{
		public string weaponPreFabFileName;
		public string weaponName;
		public string delay;
		public string power;
		public int weaponID;
		public int cost;
		public float damage;
		public WeaponProperty(int _weaponID,string _weaponPreFabFileName,string _weaponName,int _cost,float _damage,string _delay,string _power)
		{
			weaponID=_weaponID;
			weaponPreFabFileName=_weaponPreFabFileName;
			cost=_cost;
			weaponName=_weaponName;
			damage=_damage;
			delay=_delay;
			power=_power;
		}
		
		public bool isActive()
		{
			return PlayerPrefs.GetInt(Weapon_pref,0)==weaponID;
		}
		
		public void setActive()
		{
			PlayerPrefs.SetInt(Weapon_pref,weaponID);
			PlayerPrefs.Save();
		}
		
		public bool isTakeOwn()
		{
			// Weapon 0 is always owned, which matches the default equipped ID.
			if(weaponID==0)return true;
			return PlayerPrefs.GetInt(Weapon_Takeown_pref+weaponPreFabFileName,0)==1;
		}
		
		public bool buy()
		{
			// The cost is taken through a negative addCoin: 2500 coins buying a 2000 cost weapon
			// leaves 500. With too few coins nothing changes and the method returns false.
			if(GamePref.getCoin()>=cost){
				GamePref.addCoin(-cost);
				PlayerPrefs.SetInt(Weapon_Takeown_pref+weaponPreFabFileName,1);
				return true;
			}
			return false;
		}
	}
	
	public static WeaponProperty getCurrentActiveWeapon()
	{
		foreach(var w in weaponPros)
		{
			if(w.isActive())
			{
				return w;
			}
		}
		// Reached only when the stored ID matches no entry.
		return null;
	}
	
	/// <summary>
	/// Array index equals weaponID, and WeaponItemController relies on this. Names are read from
	/// GameLanguage once, when the static field is initialized. damage lies between 0 and 1, while
	/// delay and power are display strings.
	/// </summary>
	public	static WeaponProperty[] weaponPros=new WeaponProperty[]{
				new WeaponProperty(0, "StickmanArcher", GameLanguage.getText("ShopWeaponArcherName"), 1000, 0.3f,"0.2s","x2 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
				new WeaponProperty(1, "StickmanAxe", GameLanguage.getText("ShopWeaponAxeName"), 5000, 0.5f,"0.35s","x2 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
				new WeaponProperty(2, "StickmanKnife", GameLanguage.getText("ShopWeaponKnifeName"), 4000, 0.5f,"0.3s","x2 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
				new WeaponProperty(3, "StickmanTenis", GameLanguage.getText("ShopWeaponTenisName"), 2000, 0.2f,"0.15s","x3 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
				new WeaponProperty(4, "StickmanSpear",GameLanguage.getText("ShopWeaponSpearName"), 3000, 0.3f,"0.15s","x2 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
				new WeaponProperty(5, "StickmanGrenade",GameLanguage.getText("ShopWeaponGrenadeName"), 10000, 1f,"0.5s","x2 <color=#18d4f1>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
				};
}
