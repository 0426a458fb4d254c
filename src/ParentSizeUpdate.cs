/*
 * When this RectTransform's size changes, sets the parent's size to zero along the enabled axes
 * using the parent's current anchors.
 */
using UnityEngine;

public class ParentSizeUpdate:MonoBehaviour
{
	
	RectTransform parentRect;
	public bool horizontal=true;
	public bool vertical=true;
	
	void Start()
	{
		parentRect=transform.parent.GetComponent<RectTransform>();
	}
	
	void OnRectTransformDimensionsChange()
	{
		// Size changes can arrive before Start has cached the parent.
		if(parentRect==null)return;
		
		if(horizontal){
			parentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,0);
		}
		if(vertical){
			parentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,0);
		}
	}
}
