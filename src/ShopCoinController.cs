/*
 * Runs the coin and weapon shop panel. TouchButton starts a purchase, and on success addCoin saves
 * the coins, refreshes both coin labels and flies a copy of the coin template from the item to the
 * coin icon. Closing resets the scene if a weapon was changed while the panel was open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopCoinController : MonoBehaviour {

	[System.NonSerialized]
	public Text coinLabel;
	Transform realPosition;
	public CollectedCoinController collectedCoinSimulate;
	TextValueCountTo textValueSlider;
	[System.NonSerialized]
	public bool changedWeapon=false;
	
	public UnityEvent onCoinAdd=new UnityEvent();
	
	void Start () {
		coinLabel=transform.Find("Panels/Coins/NumberOfCoins").GetComponent<Text>();
		realPosition=coinLabel.transform.parent.Find("Icon");
		
		collectedCoinSimulate.gameObject.SetActive(false);
		
		updateCoinUI(0,0);
		
		textValueSlider=coinLabel.gameObject.AddComponent<TextValueCountTo>();
	}
	
	Transform shopItem=null;
	public void TouchButton(Transform t)
	{
		shopItem=t.transform;
		UnityEvent onBuySuccess=new UnityEvent();
		onBuySuccess.AddListener(()=>{
			// The credited amount is parsed from the item's Preview/NumberOfCoin text.
			addCoin(int.Parse(shopItem.Find("Preview/NumberOfCoin").GetComponent<Text>().text));
		});
		
		GlobalFunction.purchase(t.transform.GetSiblingIndex(),onBuySuccess);
	}
	
	public void addCoin(int value)
	{
		GamePref.addCoin(value);
		CoinController coinController=FindObjectOfType(typeof(CoinController)) as CoinController;
		if(coinController!=null)
		{
			coinController.updateUI();
		}
		updateCoinUI(1.5f,0.6f);
		onCoinAdd.Invoke();
		
		// Needs shopItem from TouchButton; the clone gathers in 0.4 s, flies in 0.7 s and is then
		// destroyed.
		CollectedCoinController collectedCoin=((Transform)UniGOFunc.Instantiate(collectedCoinSimulate.transform,transform)).GetComponent<CollectedCoinController>();
		var fromTransform=shopItem.Find("Preview");
		collectedCoin.collectedCoinAnimation(collectedCoin.transform,fromTransform,realPosition,1.2f,0.4f,0.7f,true);
	}
	
	
	public void updateCoinUI(float delay=0f,float duration=0f)
	{
		
		if(coinLabel==null)
		{
			return;
		}
		
		// A nonzero delay counts the label up and shrinks the parent's width after delay plus
		// duration, which is 2.1 s for addCoin's values. Before Start the label is null and the
		// call returns, and Start then sets the label.
		if(delay!=0){
			textValueSlider.newValueTo(GamePref.getCoin(),duration,delay);
			StartCoroutine(updateCoinLabelSize(delay+duration));
		}else{
			coinLabel.text=GamePref.getCoin().ToString();
			coinLabel.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,0f);
		}
	}
	
	IEnumerator updateCoinLabelSize(float time)
	{
		yield return new WaitForSeconds(time);
		coinLabel.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,0f);
	}

	public void close()
	{
		gameObject.SetActive(false);
		if(changedWeapon){
			SceneManager.resetCurrentScene();
			changedWeapon=false;
		}
	}
	
	public void show(bool showCoin=true)
	{
		updateCoinUI();
		
		transform.SetAsLastSibling();
		
		// Toggling the object reruns OnEnable on the active children, such as WeaponItemController
		// scrolling to the equipped weapon. The Animator bool picks the coin view or the weapon
		// view.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		GetComponent<Animator>().SetBool("ShopCoin",showCoin);
	}
	
	public void showShopCoin(bool showCoin=true)
	{
		GetComponent<Animator>().SetBool("ShopCoin",showCoin);
	}
}
