using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// Counts the Text on this object from the number it shows to a new value.
public class TextValueCountTo : MonoBehaviour {

	public void newValueTo(int value,float duration,float delay)
	{
		StopAllCoroutines();
		StartCoroutine(countTo(value,duration,delay));
	}

	IEnumerator countTo(int value,float duration,float delay)
	{
		yield return new WaitForSeconds(delay);
		var label=GetComponent<Text>();
		int from=int.Parse(label.text);
		for(float time=0;time<duration;time+=Time.deltaTime)
		{
			label.text=(from+(int)((value-from)*time/duration)).ToString();
			yield return null;
		}
		label.text=value.ToString();
	}
}
