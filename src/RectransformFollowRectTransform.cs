/*
 * Each frame copies a destination RectTransform's world position and rect width and height onto
 * this object, so it follows that rectangle.
 */
using UnityEngine;

public class RectransformFollowRectTransform:MonoBehaviour
{
	public RectTransform destination;
	RectTransform imageRect;
	// Use this for initialization
	void Start () {
		imageRect=GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(destination!=null && imageRect!=null)
		{
			imageRect.position=destination.position;
			imageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,destination.rect.width);
			imageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,destination.rect.height);
			
		}
	}
}
