/*
 * Shows the saved coin total in a child Text and animates it to new values through a
 * TextValueCountTo added in Start; also opens the shop panel, which is made from the ShopCoins
 * prefab on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour 
{

	Text label;	
	public int coin;
	public int addCoinValue;
	TextValueCountTo textValueSlider;
	ShopCoinController shopCoinController;
	
	void Start ()
	{
		coin=GamePref.getCoin();
		label=transform.GetComponentInChildren<Text>();
		label.text=coin.ToString();
		
		textValueSlider=transform.GetComponentInChildren<Text>().gameObject.AddComponent<TextValueCountTo>();
	}	
	
	/// <summary>
	/// The label counts to the saved GamePref total, not to addCoinValue, so coins must already be
	/// saved.
	/// </summary>
	public void addCoin(int _coin,float delay=0f)
	{
		addCoinValue+=_coin;
		updateUI(delay);
	}
	
	public void updateUI(float delay=0f,float duration=0.6f)
	{
		if(textValueSlider!=null)
		{
			textValueSlider.newValueTo(GamePref.getCoin(),duration,delay);
		}
	}
	
	public void showShopCoin()
	{
		if(shopCoinController==null)
		{
			shopCoinController=((Transform)UniGOFunc.Instantiate(Resources.Load("ShopCoins",typeof(Transform)) as Transform,UniGOFunc.upperCanvas().transform)).GetComponent<ShopCoinController>();
		}
		shopCoinController.show();
	}
	
	public void showWeapons()
	{
		if(shopCoinController==null)
		{
			shopCoinController=((Transform)UniGOFunc.Instantiate(Resources.Load("ShopCoins",typeof(Transform)) as Transform,UniGOFunc.upperCanvas().transform)).GetComponent<ShopCoinController>();
		}
		shopCoinController.show(false);
	}
	
}
