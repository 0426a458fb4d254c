/*
 * Flies a coin effect between two transforms with iTween; the object stays hidden until an
 * animation is set up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CollectedCoinController:MonoBehaviour
{
	void Awake()
	{
		gameObject.SetActive(false);
	}
	
	public void collectedCoinAnimation(Transform _coin,Transform fromTransform,Transform toTransform,float duration,float scaleTime,float delay,bool destroyTime=false)
	{
		foreach(var _iTween in GetComponents<iTween>())
			Destroy(_iTween);	
		
		// Jumps to the start at once, flies linearly to the target over delay seconds while the
		// children gather to their local origin over scaleTime, and with destroyTime is destroyed
		// on arrival.
		iTween.MoveFrom(_coin.gameObject,fromTransform.position,0);
		iTween.MoveTo(_coin.gameObject, iTween.Hash("position",toTransform.position,"easeType","linear","time",delay));
		
		_coin.gameObject.SetActive(true);
		
		for(int i=0;i<_coin.childCount;i++)
		{
			var childCoin=_coin.GetChild(i);
			iTween.MoveTo(childCoin.gameObject, iTween.Hash("position",new Vector3(0,0,0),"islocal",true,"easeType","linear","time",scaleTime));
		}
		
		gameObject.SetActive(true);
		
		if(destroyTime)
		{
			Destroy(_coin.gameObject,delay);
		}
	}
}
