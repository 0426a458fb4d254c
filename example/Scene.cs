/*
 * Builds the world the game scripts run in and gives the host its controls. Start wipes the engine
 * and saved prefs, registers the assets the scripts load by name, and installs Build as the
 * builder that a scene load reruns. Build rewrites the static fields on each run, so they always
 * point at the current scene's objects. Run, Press and Tap stand in for the clock and the pointer.
 */
using UnityEngine;
using UnityEngine.UI;

// Does the editor's part: registers the assets, builds the ShopCoins prefab and the scene in code.
public static class Scene
{
	public const float frameTime=1f/64f;
	public static CoinController coinBar;
	public static ButtonLurchController coinsButton,weaponsButton,manualButton;
	public static ParentSizeUpdate labelSize;
	public static RectransformFollowRectTransform highlight;

	public static void Start()
	{
		// Reset also empties Resources.assets, so it must come before any asset is registered.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Resources.assets["click"]=new AudioClip{name="click"};
		Resources.assets["Lurch"]=new AnimationClip{name="Lurch",length=0.25f};
		foreach(var w in WeaponPref.weaponPros)
		{
			Resources.assets["img_"+w.weaponPreFabFileName]=new Sprite{name="img_"+w.weaponPreFabFileName};
		}
		// LoadScene spares the root of every registered prefab, so this Prefabs holder and the
		// ShopCoins prefab survive reloads.
		Resources.assets["ShopCoins"]=Prefab();
		UnityEngine.SceneManagement.SceneManager.builder=Build;
		Build();
	}

	public static void Build()
	{
		var root=new GameObject("Scene");
		// The root stays inactive while components are added and their fields set. Awake and
		// OnEnable therefore reach them only at SetActive(true), with vertical, destination and
		// the listeners already in place.
		root.SetActive(false);
		Node(root.transform,"Main Camera").AddComponent<Camera>();
		var bar=Node(root.transform,"Canvas/CoinBar",0,300,300,60);
		coinBar=bar.AddComponent<CoinController>();
		labelSize=Node(bar.transform,"Text",0,0,80,40).AddComponent<Text>().gameObject.AddComponent<ParentSizeUpdate>();
		labelSize.vertical=false;
		coinsButton=Node(bar.transform,"CoinsButton",100,0,60,60).AddComponent<ButtonLurchController>();
		coinsButton.onClicked.AddListener(coinBar.showShopCoin);
		weaponsButton=Node(bar.transform,"WeaponsButton",-100,0,60,60).AddComponent<ButtonLurchController>();
		weaponsButton.onClicked.AddListener(coinBar.showWeapons);
		highlight=Node(bar.transform,"Highlight").AddComponent<RectransformFollowRectTransform>();
		highlight.destination=(RectTransform)coinsButton.transform;
		manualButton=Node(root.transform,"Canvas/PlayButton",0,-200,200,80).AddComponent<ButtonLurchController>();
		manualButton.animateonEventTrigger=false;
		Node(root.transform,"UpperCanvas");
		root.SetActive(true);
	}

	static GameObject Prefab()
	{
		var holder=new GameObject("Prefabs");
		// The inactive holder keeps the prefab's behaviours from waking. It also keeps them out of
		// FindObjectOfType, which searches only active objects, so Shop cannot return the prefab
		// itself.
		holder.SetActive(false);
		var shop=Node(holder.transform,"ShopCoins");
		var controller=shop.AddComponent<ShopCoinController>();
		shop.AddComponent<Animator>();
		Node(shop.transform,"Panels/Coins/NumberOfCoins").AddComponent<Text>();
		Node(shop.transform,"Panels/Coins/Icon",300,250);
		string[] packs={"1000","5000","12000"};
		for(int i=0;i<packs.Length;i++)
		{
			Node(shop.transform,"Panels/Packs/Pack"+i+"/Preview/NumberOfCoin").AddComponent<Text>().text=packs[i];
			// Packs land at x -200, 0 and 200. The deeper path created each Pack node unplaced,
			// and naming it again here positions it.
			Node(shop.transform,"Panels/Packs/Pack"+i,-200+200*i,100);
		}
		var scroll=Node(shop.transform,"Panels/Weapons",0,-100,400,100).AddComponent<ScrollRect>();
		scroll.content=(RectTransform)Node(scroll.transform,"Content",250,0,900,100).transform;
		for(int i=0;i<WeaponPref.weaponPros.Length;i++)
		{
			// Rows sit 150 apart starting at x -375, inside content placed at x 250. Before any
			// scroll, row 0 is therefore at world x -125 and row 3 at 325.
			var row=Node(scroll.content,"Row"+i,-375+150*i,0,150,100).transform;
			row.gameObject.AddComponent<WeaponItemController>().WeaponID=i;
			foreach(var path in new[]{"Name","Locked/Buy/Cost","Info/Delay/Value","Info/Power/Value"})Node(row,path).AddComponent<Text>();
			foreach(var path in new[]{"Locked/Image","Enabled/Image","Info/Damage/Value/Image"})Node(row,path).AddComponent<Image>();
			Node(row,"Enabled/ActiveMark");
			Node(row,"Enabled/ActiveButton");
		}
		var coin=Node(shop.transform,"CollectedCoin");
		// Instantiate rewires references into the copied hierarchy, so each shop copy points at
		// its own collected coin.
		controller.collectedCoinSimulate=coin.AddComponent<CollectedCoinController>();
		for(int i=0;i<3;i++)Node(coin.transform,"Coin"+i,12*i-12,8*i);
		return shop;
	}

	// The node at path under parent, made where missing; the last one is placed and sized.
	public static GameObject Node(Transform parent,string path,float x=0,float y=0,float width=0,float height=0)
	{
		foreach(var name in path.Split('/'))
		{
			var child=parent.Find(name);
			if(child==null)
			{
				child=new GameObject(name).transform;
				child.SetParent(parent);
			}
			parent=child;
		}
		parent.localPosition=new Vector3(x,y,0);
		((RectTransform)parent).sizeDelta=new Vector2(width,height);
		return parent.gameObject;
	}

	public static void Run(float seconds)
	{
		// Frames of 1/64 s run until the total reaches seconds. Because 1/64 is exact in binary,
		// 0.25 gives exactly 16 frames and 0.3 gives 20.
		for(float t=0;t<seconds;t+=frameTime)Engine.Frame(frameTime);
	}

	// A press the pointer gives through the event system.
	public static void Press(ButtonLurchController button,bool click=true)
	{
		var trigger=button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		trigger.OnPointerDown(new UnityEngine.EventSystems.BaseEventData());
		if(click)trigger.OnPointerClick(new UnityEngine.EventSystems.BaseEventData());
	}

	// A press at one screen point and a release at another, through Input.
	public static void Tap(Vector3 down,Vector3 up)
	{
		Input.mousePosition=down;
		Input.buttonDown=true;
		// Engine.Frame clears both flags after each frame, so the press and the release each last
		// exactly one frame.
		Engine.Frame(frameTime);
		Input.mousePosition=up;
		Input.buttonUp=true;
		Engine.Frame(frameTime);
	}

	public static ShopCoinController Shop()
	{
		return Object.FindObjectOfType(typeof(ShopCoinController)) as ShopCoinController;
	}

	public static WeaponItemController Row(int weaponID)
	{
		// Rows are named by index and built with WeaponID equal to that index, so the name finds
		// the row of that weapon.
		return Shop().transform.Find("Panels/Weapons/Content/Row"+weaponID).GetComponent<WeaponItemController>();
	}
}
