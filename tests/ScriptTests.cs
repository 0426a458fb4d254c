/*
 * Checks the game scripts against the scene that Scene builds, under xUnit. The constructor runs
 * Scene.Start and sets Billing to answer unpaid, so each test starts from a fresh hierarchy, empty
 * PlayerPrefs and no open shop. Tests act through the calls a player or the store would trigger,
 * advance time with Scene.Run, and read results back from the UI, the prefs and the weapon
 * records. Parallel runs are off because the engine, PlayerPrefs and Billing are static and shared
 * by all tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly:CollectionBehavior(DisableTestParallelization=true)]

public class ScriptTests
{
	public ScriptTests()
	{
		Scene.Start();
		Billing.paid=false;
	}

	/// <summary>
	/// includeInactive lets it read labels inside hidden nodes.
	/// </summary>
	static string Label(Transform t){return t.GetComponentInChildren<Text>(true).text;}

	static string States()
	{
		return string.Join(",",WeaponPref.weaponPros.Select(w=>{
			var row=Scene.Row(w.weaponID).transform;
			bool on(string path){return row.Find(path).gameObject.activeSelf;}
			// A row showing both Locked and Enabled reads as "both". The equipped and owned marks
			// are joined, so a row with both marks reads "equippedowned" and one with neither
			// reads empty.
			if(on("Locked"))return on("Enabled")?"both":"locked";
			return (on("Enabled/ActiveMark")?"equipped":"")+(on("Enabled/ActiveButton")?"owned":"");
		}));
	}

	static ShopCoinController OpenWeapons()
	{
		// The first frame sends Start to the scene's behaviours before the press, and the second
		// frame does the same for the opened shop.
		Scene.Run(Scene.frameTime);
		Scene.Press(Scene.weaponsButton);
		Scene.Run(Scene.frameTime);
		return Scene.Shop();
	}

	[Fact]
	public void CoinBarCountsToTheSavedTotal()
	{
		GamePref.addCoin(500);
		Scene.Run(Scene.frameTime);
		Assert.Equal("500",Label(Scene.coinBar.transform));
		GamePref.addCoin(300);
		Scene.coinBar.addCoin(300);
		Scene.Run(0.3f);
		// After 0.3 s of counting, the label is strictly between the old and new totals. By 0.7 s
		// it has reached 800.
		Assert.InRange(int.Parse(Label(Scene.coinBar.transform)),501,799);
		Scene.Run(0.4f);
		Assert.Equal("800",Label(Scene.coinBar.transform));
	}

	[Fact]
	public void ShopOpensOncePerModeAsTheLastSibling()
	{
		Scene.Run(Scene.frameTime);
		Scene.Press(Scene.coinsButton);
		var shop=Scene.Shop();
		var upper=GameObject.Find("UpperCanvas").transform;
		Assert.Same(upper,shop.transform.parent);
		Assert.True(shop.GetComponent<Animator>().GetBool("ShopCoin"));
		// A later child makes the shop no longer last, so the weapons press must move it back to
		// the end.
		new GameObject("Popup").transform.SetParent(upper);
		Scene.Press(Scene.weaponsButton);
		Assert.Single(Object.FindObjectsOfType<ShopCoinController>());
		Assert.Equal(upper.childCount-1,shop.transform.GetSiblingIndex());
		Assert.False(shop.GetComponent<Animator>().GetBool("ShopCoin"));
	}

	[Fact]
	public void CoinPackIsAddedOnlyWhenTheStoreSaysPaid()
	{
		GamePref.addCoin(100);
		Scene.Run(Scene.frameTime);
		Scene.Press(Scene.coinsButton);
		Scene.Run(Scene.frameTime);
		var shop=Scene.Shop();
		var pack=shop.transform.Find("Panels/Packs/Pack1");
		int added=0;
		shop.onCoinAdd.AddListener(()=>added++);
		// The purchase is unpaid: the medium product was requested, but neither coins nor
		// onCoinAdd follow.
		shop.TouchButton(pack);
		Assert.Equal("coins_medium",Billing.lastProduct);
		Assert.Equal(100,GamePref.getCoin());
		Assert.Equal(0,added);

		var coins=(RectTransform)shop.coinLabel.transform.parent;
		// The coins panel is widened to 90 so the test can see it keep that width during the count
		// and return to 0 afterwards.
		coins.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,90f);
		Billing.paid=true;
		shop.TouchButton(pack);
		// The purchase is paid this time: 100 plus the 5000 of the medium pack.
		Assert.Equal(5100,GamePref.getCoin());
		Assert.Equal(1,added);
		var flight=Object.FindObjectsOfType<CollectedCoinController>().Single().transform;
		Assert.Equal(pack.Find("Preview").position.y,flight.position.y);
		Scene.Run(0.4f);
		Assert.All(Enumerable.Range(0,flight.childCount),i=>Assert.Equal(0f,flight.GetChild(i).localPosition.x));
		Scene.Run(0.3f);
		// By 0.7 s the flight object is destroyed, yet its last position is still readable and
		// ends level with the coin icon.
		Assert.True(flight==null);
		Assert.Equal(shop.transform.Find("Panels/Coins/Icon").position.y,flight.position.y);
		Assert.Equal("5100",Label(Scene.coinBar.transform));
		// The bar has caught up while the shop label still shows the old 100. The label's count is
		// midway at 1.8 s and done by 2.2 s.
		Assert.Equal("100",shop.coinLabel.text);
		Scene.Run(1.1f);
		Assert.InRange(int.Parse(shop.coinLabel.text),101,5099);
		Assert.Equal(90f,coins.rect.width);
		Scene.Run(0.4f);
		Assert.Equal("5100",shop.coinLabel.text);
		Assert.Equal(0f,coins.rect.width);
	}

	[Fact]
	public void WeaponRowsShowTheirWeapon()
	{
		GamePref.addCoin(4000);
		WeaponPref.weaponPros[2].buy();
		WeaponPref.weaponPros[2].setActive();
		OpenWeapons();
		foreach(var w in WeaponPref.weaponPros)
		{
			var row=Scene.Row(w.weaponID).transform;
			Assert.Equal(w.weaponName,Label(row.Find("Name")));
			Assert.Equal("img_"+w.weaponPreFabFileName,row.Find("Locked/Image").GetComponent<Image>().sprite.name);
			Assert.Same(row.Find("Locked/Image").GetComponent<Image>().sprite,row.Find("Enabled/Image").GetComponent<Image>().sprite);
			Assert.Equal(w.cost+"   ",Label(row.Find("Locked/Buy/Cost")));
			Assert.Equal(w.damage,row.Find("Info/Damage/Value/Image").GetComponent<Image>().fillAmount);
			Assert.Equal(w.delay,Label(row.Find("Info/Delay/Value")));
			Assert.Equal(w.power,Label(row.Find("Info/Power/Value")));
		}
		// Weapon 0 is owned from the start, weapon 2 is bought and equipped, and the rest are
		// locked.
		Assert.Equal("owned,locked,equipped,locked,locked,locked",States());
	}

	[Fact]
	public void BuyingAWeaponSpendsCoinsOrShakesTheLabel()
	{
		GamePref.addCoin(2000);
		var shop=OpenWeapons();
		Scene.Row(3).buyButtonClicked();
		// 2000 coins buy the Tennis in row 3 exactly, leaving 0, and the purchase equips it.
		Assert.Equal(0,GamePref.getCoin());
		Assert.Equal("0",shop.coinLabel.text);
		Assert.True(shop.changedWeapon);
		Assert.Equal("owned,locked,locked,equipped,locked,locked",States());

		var label=shop.coinLabel.transform;
		var start=label.localPosition;
		// The Axe costs 5000, so with 0 coins it is refused and the label shakes instead.
		Scene.Row(1).buyButtonClicked();
		Scene.Run(0.25f);
		Assert.NotEqual(start.x,label.localPosition.x);
		// The shake stays within 8 units vertically and settles back on its start after 0.55 s.
		Assert.InRange(label.localPosition.y,start.y-8f,start.y+8f);
		Scene.Run(0.3f);
		Assert.Equal(start.x,label.localPosition.x);
		Assert.Equal(start.y,label.localPosition.y);
		Assert.Equal(0,GamePref.getCoin());
		Assert.Equal("owned,locked,locked,equipped,locked,locked",States());
	}

	[Fact]
	public void ActiveButtonEquipsAnOwnedWeapon()
	{
		GamePref.addCoin(3000);
		WeaponPref.weaponPros[4].buy();
		var shop=OpenWeapons();
		Scene.Row(4).activeButtonClicked();
		Assert.Equal(4,WeaponPref.getCurrentActiveWeapon().weaponID);
		Assert.Equal("owned,locked,locked,locked,equipped,locked",States());
		Assert.True(shop.changedWeapon);
	}

	[Theory]
	[InlineData(0,-125f)]
	[InlineData(3,0f)]
	[InlineData(5,125f)]
	public void EquippedRowScrollsIntoViewWithinTheContent(int weaponID,float x)
	{
		WeaponPref.weaponPros[weaponID].setActive();
		OpenWeapons();
		// Before scrolling, row i sits at world x 150i - 125. Row 0 needs no scroll, while rows 3
		// (at 325) and 5 (at 625) are brought to 0 and 125.
		Assert.Equal(x,Scene.Row(weaponID).transform.position.x);
	}

	[Fact]
	public void ClosingReloadsTheSceneOnlyAfterAWeaponChange()
	{
		GamePref.addCoin(2000);
		var bar=Scene.coinBar;
		var shop=OpenWeapons();
		shop.close();
		// Without a weapon change, closing only hides the shop and the old bar stays alive.
		Assert.False(shop.gameObject.activeSelf);
		Assert.True(bar!=null);
		Scene.Press(Scene.weaponsButton);
		Scene.Row(3).buyButtonClicked();
		shop.close();
		Scene.Run(Scene.frameTime);
		// After buying the Tennis, closing reloads the scene: the old bar reads as null and the
		// rebuilt bar shows the 0 coins left.
		Assert.True(bar==null);
		Assert.Equal("0",Label(Scene.coinBar.transform));
		Assert.Equal(3,WeaponPref.getCurrentActiveWeapon().weaponID);
	}

	[Fact]
	public void WobbleButtonAnswersThroughTheEventTrigger()
	{
		var button=Scene.coinsButton;
		int touched=0,clicked=0;
		button.onTouched.AddListener(()=>touched++);
		button.onClicked.AddListener(()=>clicked++);
		var lurch=button.GetComponent<Animation>()["Lurch"];
		var sounds=button.GetComponent<AudioSource>().played;
		// Pointer-down alone counts as a touch and plays the click sound, but fires no click.
		Scene.Press(button,false);
		Assert.Equal((1,0),(touched,clicked));
		Assert.Equal("click",sounds.Single().name);
		Scene.Run(0.125f);
		Assert.Equal(0.5f,lurch.normalizedTime);
		Scene.Run(0.25f);
		Assert.True(lurch.normalizedTime>=1f);
		Scene.Press(button);
		Assert.Equal((2,1),(touched,clicked));

		// A disabled button ignores presses and plays no sound.
		button.enabled=false;
		Scene.Press(button,false);
		Assert.Equal(2,touched);
		Assert.Equal(2,sounds.Count);
	}

	[Fact]
	public void ManualButtonClicksOnlyWhenPressAndReleaseAreInside()
	{
		int clicked=0;
		Scene.manualButton.onClicked.AddListener(()=>clicked++);
		Scene.Run(Scene.frameTime);
		// The button spans x -100 to 100 and y -240 to -160. Only a press and release that are
		// both inside make a click, so the later taps, each with one end at x 150, do not.
		Scene.Tap(new Vector3(10,-190,0),new Vector3(-90,-230,0));
		Assert.Equal(1,clicked);
		Scene.Tap(new Vector3(10,-190,0),new Vector3(150,-190,0));
		Scene.Tap(new Vector3(150,-190,0),new Vector3(10,-190,0));
		Assert.Equal(1,clicked);
	}

	[Fact]
	public void LayoutHelpersFollowTheirRects()
	{
		Scene.Run(Scene.frameTime);
		var bar=(RectTransform)Scene.coinBar.transform;
		Assert.Equal(300f,bar.rect.width);
		((RectTransform)Scene.labelSize.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,120f);
		Assert.Equal((0f,60f),(bar.rect.width,bar.rect.height));

		var target=Scene.highlight.destination;
		target.localPosition=new Vector3(5,7,0);
		target.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,90f);
		Scene.Run(Scene.frameTime);
		var follower=(RectTransform)Scene.highlight.transform;
		Assert.Equal((target.position.x,target.position.y),(follower.position.x,follower.position.y));
		// After a frame, the highlight takes the button's position and size: its 60 width and the
		// new 90 height.
		Assert.Equal((60f,90f),(follower.rect.width,follower.rect.height));
	}

	[Fact]
	public void WeaponRecordsKeepOwnershipAndChoice()
	{
		var axe=WeaponPref.weaponPros[1];
		Assert.True(WeaponPref.weaponPros[0].isTakeOwn());
		Assert.Same(WeaponPref.weaponPros[0],WeaponPref.getCurrentActiveWeapon());
		GamePref.addCoin(4999);
		// 4999 is one coin short of the Axe's 5000, so the buy fails and spends nothing. One more
		// coin makes it succeed and leaves 0.
		Assert.False(axe.buy());
		Assert.Equal(4999,GamePref.getCoin());
		Assert.False(axe.isTakeOwn());
		GamePref.addCoin(1);
		Assert.True(axe.buy());
		Assert.Equal(0,GamePref.getCoin());
		Assert.True(new WeaponPref.WeaponProperty(9,axe.weaponPreFabFileName,"",0,0f,"","").isTakeOwn());
		axe.setActive();
		Assert.Same(axe,WeaponPref.getCurrentActiveWeapon());
	}
}
