/*
 * Plays a scripted session on the scene that Scene builds and prints what each step leaves on
 * screen. Each step acts through the game's own calls and then advances time with Scene.Run,
 * because counting, clips, tweens and deferred destruction only move while frames run. All steps
 * share one scene and one PlayerPrefs store, so their order matters: the purchases in step 5 spend
 * the coins from step 1, and the reload in step 8 follows the weapon changes in steps 5 and 7.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene.Start();
Scene.Run(Scene.frameTime);
Console.WriteLine($"Start: coin bar shows {Label(Scene.coinBar)}");

Console.WriteLine("1. The game awards 6000 coins");
GamePref.addCoin(6000);
// The saved total and the bar are updated separately. GamePref holds the coins, and the bar's own
// addCoin call is what the printed labels show counting up over the next frames.
Scene.coinBar.addCoin(6000);
for(int i=0;i<3;i++)
{
	Scene.Run(0.25f);
	Console.WriteLine($"   coin bar shows {Label(Scene.coinBar)}");
}

Console.WriteLine("2. Press and click on the coins button");
Scene.coinsButton.onTouched.AddListener(()=>Console.WriteLine("   onTouched"));
Scene.coinsButton.onClicked.AddListener(()=>Console.WriteLine("   onClicked"));
var lurch=Scene.coinsButton.GetComponent<Animation>()["Lurch"];
Scene.Press(Scene.coinsButton);
Scene.Run(0.125f);
// The Lurch clip was registered as 0.25 s long, so 0.125 s of frames is expected to put it at 0.5.
Console.WriteLine($"   after 0.125 s the Lurch clip is at {lurch.normalizedTime:0.##} of its length");
Scene.Run(0.25f);
Console.WriteLine($"   after 0.375 s it is at {lurch.normalizedTime:0.##}; sounds played: {string.Join(",",Scene.coinsButton.GetComponent<AudioSource>().played.Select(c=>c.name))}");
var shop=Scene.Shop();
Console.WriteLine($"   shop opened under {shop.transform.parent.gameObject.name}, sibling {shop.transform.GetSiblingIndex()}, ShopCoin={shop.GetComponent<Animator>().GetBool("ShopCoin")}, coins shown {shop.coinLabel.text}");

Console.WriteLine("3. Touching the second coin pack");
// Pack1 is the second pack, which GlobalFunction maps to coins_medium. Billing.paid is still false
// here, so the coin total stays unchanged.
shop.TouchButton(shop.transform.Find("Panels/Packs/Pack1"));
Scene.Run(2.5f);
Console.WriteLine($"   the store was asked for {Billing.lastProduct} and answered paid={Billing.paid}; coins {GamePref.getCoin()}, shop shows {shop.coinLabel.text}");

Console.WriteLine("4. The weapons button opens the same panel in weapon mode");
Scene.Press(Scene.weaponsButton);
Scene.Run(Scene.frameTime);
Console.WriteLine($"   shops: {UnityEngine.Object.FindObjectsOfType<ShopCoinController>().Length}, ShopCoin={shop.GetComponent<Animator>().GetBool("ShopCoin")}");
Rows();

Console.WriteLine("5. Buying the Tennis (2000) and the Spear (3000)");
Scene.Row(3).buyButtonClicked();
Scene.Row(4).buyButtonClicked();
Console.WriteLine($"   coins {GamePref.getCoin()}, shop shows {shop.coinLabel.text}, changedWeapon={shop.changedWeapon}");
Rows();

Console.WriteLine("6. Buying the Axe (5000) with too few coins");
var before=shop.coinLabel.transform.localPosition;
Scene.Row(1).buyButtonClicked();
Scene.Run(0.25f);
Console.WriteLine($"   the coin label shakes: {before} -> {shop.coinLabel.transform.localPosition}");
Scene.Run(0.5f);
Console.WriteLine($"   and ends at {shop.coinLabel.transform.localPosition}; coins {GamePref.getCoin()}, Axe owned={WeaponPref.weaponPros[1].isTakeOwn()}");

Console.WriteLine("7. Equipping the owned Tennis with its active button");
Scene.Row(3).activeButtonClicked();
Rows();

Console.WriteLine("8. Closing the shop after a weapon changed");
// The old reference is kept to show the reload, because UnityEngine.Object's == reports a
// destroyed object as null.
var oldBar=Scene.coinBar;
shop.close();
Scene.Run(Scene.frameTime);
Console.WriteLine($"   scene reloaded: {oldBar==null}; coin bar shows {Label(Scene.coinBar)}; equipped {WeaponPref.getCurrentActiveWeapon().weaponName}");

Scene.Press(Scene.weaponsButton);
Scene.Run(Scene.frameTime);
Console.WriteLine($"   reopened, the equipped row scrolls into view at x {Scene.Row(3).transform.position.x}");

Console.WriteLine("9. The play button, hit-tested by hand");
Scene.manualButton.onClicked.AddListener(()=>Console.WriteLine("   onClicked"));
Console.WriteLine("   press and release inside:");
// The play button spans x -100 to 100 and y -240 to -160, and Camera.ScreenToWorldPoint returns
// points unchanged. So the first tap is inside at both ends, and the second is released outside.
Scene.Tap(new Vector3(10,-190,0),new Vector3(20,-210,0));
Console.WriteLine("   press inside, release outside:");
Scene.Tap(new Vector3(10,-190,0),new Vector3(300,-210,0));

static string Label(Component c)
{
	return c.GetComponentInChildren<Text>().text;
}

static void Rows()
{
	foreach(var w in WeaponPref.weaponPros)
	{
		var row=Scene.Row(w.weaponID).transform;
		// Locked takes precedence over the active mark, and a row with neither shown is reported
		// as owned.
		var state=row.Find("Locked").gameObject.activeSelf?"locked":row.Find("Enabled/ActiveMark").gameObject.activeSelf?"equipped":"owned";
		Console.WriteLine($"   {Label(row.Find("Name"))}: icon {row.Find("Enabled/Image").GetComponent<Image>().sprite.name}, cost '{row.Find("Locked/Buy/Cost").GetComponent<Text>().text}', damage {row.Find("Info/Damage/Value/Image").GetComponent<Image>().fillAmount}, delay {Label(row.Find("Info/Delay/Value"))}, power {Label(row.Find("Info/Power/Value"))}, {state}, x {row.position.x}");
	}
}
