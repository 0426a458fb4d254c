/*
 * Fills one shop entry from the weaponPros entry at index WeaponID. It switches between a locked
 * view with a buy button and an owned view with either an active mark or an equip button. Buying
 * or equipping saves through WeaponPref, flags the shop so that closing resets the scene, and
 * refreshes every item. When the item for the equipped weapon is enabled, it scrolls its
 * ScrollRect horizontally toward the center.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WeaponItemController : MonoBehaviour {

	public int WeaponID;
	RectTransform _rectTransform;
	
	WeaponPref.WeaponProperty weaponPro;
	public RectTransform rectTransform{get{
			if(_rectTransform==null)
			{
				_rectTransform=GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	
	Transform locked;
	Transform active;
	void Awake () {
		// WeaponID must be a valid index into weaponPros, where index equals the weapon's ID.
		weaponPro=WeaponPref.weaponPros[WeaponID];
		
		transform.Find("Name").GetComponentInChildren<Text>().text=weaponPro.weaponName;
		
		var icon=Resources.Load("img_"+weaponPro.weaponPreFabFileName,typeof(Sprite)) as Sprite;
		locked=transform.Find("Locked");
		active=transform.Find("Enabled");
		locked.Find("Image").GetComponent<Image>().sprite=icon;
		active.Find("Image").GetComponent<Image>().sprite=icon;
		
		locked.Find("Buy/Cost").GetComponentInChildren<Text>(true).text=weaponPro.cost.ToString()+"   ";
		
		var info=transform.Find("Info");
		// damage is used directly as a fill amount from 0 to 1.
		info.Find("Damage/Value/Image").GetComponent<Image>().fillAmount=weaponPro.damage;
		info.Find("Delay/Value").GetComponentInChildren<Text>().text=weaponPro.delay.ToString();
		info.Find("Power/Value").GetComponentInChildren<Text>().text=weaponPro.power;
	}
	
	void Start () {
		updateUI();
		
		
	}
	
	void OnEnable()
	{
		if(weaponPro.isActive())
		StartCoroutine(setAtView());
	}
	
	IEnumerator setAtView()
	{
		// Waiting until the end of the frame means the positions below are read after this frame's
		// layout.
		yield return new WaitForEndOfFrame();
		
		var scrollRect=GetComponentInParent<ScrollRect>();
		var scrollRectTransform=scrollRect.GetComponent<RectTransform>();
		var target=(Vector2)transform.TransformPoint(rectTransform.rect.center);
		var scrollRectCenter=(Vector2)scrollRect.transform.TransformPoint(scrollRectTransform.rect.center);
		var scrollRectMin=((Vector2)scrollRect.transform.TransformPoint(scrollRectTransform.rect.min));
		var scrollRectMax=((Vector2)scrollRect.transform.TransformPoint(scrollRectTransform.rect.max));
		var contentRect=(scrollRect.content.GetComponent<RectTransform>());
		var contentMin=((Vector2)contentRect.TransformPoint(contentRect.rect.min));
		var contentMax=((Vector2)contentRect.TransformPoint(contentRect.rect.max));
		  
		// The content shifts by the gap between the viewport center and the item center, capped by
		// how far the content extends past the viewport on that side. A 300 unit gap with 120
		// units of content to the left of the viewport moves it only 120.
		var distance=scrollRectCenter-target;
		
		if(distance.x>=0){
			distance.x=Mathf.Min(distance.x,scrollRectMin.x-contentMin.x);
		}else{
			distance.x=-Mathf.Min(Mathf.Abs(distance.x),contentMax.x-scrollRectMax.x);
		}
		scrollRect.content.position=new Vector3(scrollRect.content.position.x+distance.x,scrollRect.content.position.y,scrollRect.content.position.z);
	}
	
	void updateUI()
	{
		if(weaponPro.isTakeOwn())
		{
			locked.gameObject.SetActive(false);
			active.gameObject.SetActive(true);
			var activeMark=active.Find("ActiveMark");
			var activeButton=active.Find("ActiveButton");
			activeMark.gameObject.SetActive(weaponPro.isActive());
			activeButton.gameObject.SetActive(!weaponPro.isActive());
		}else{
			locked.gameObject.SetActive(true);
			active.gameObject.SetActive(false);
		}
	}

	public void buyButtonClicked()
	{
		if(weaponPro.buy())
		{
			weaponPro.setActive();
			var shopCoinController=GetComponentInParent<ShopCoinController>();
			shopCoinController.updateCoinUI();
			shopCoinController.changedWeapon=true;
			updateUIAll();
		}else{
			// A failed purchase changes nothing and only shakes the coin label by 8 units for 0.5
			// s.
			iTween.ShakePosition(GetComponentInParent<ShopCoinController>().coinLabel.gameObject,new Vector2(8f,8f),0.5f);
		}
	}
	
	public void activeButtonClicked()
	{
		weaponPro.setActive();
		updateUIAll();
		GetComponentInParent<ShopCoinController>().changedWeapon=true;
	}
	
	void updateUIAll()
	{
		// All items are refreshed because equipping one weapon takes the active state away from
		// the previous one.
		foreach(var w in FindObjectsOfType<WeaponItemController>())
		{
			w.updateUI();
		}
	}
	
}
