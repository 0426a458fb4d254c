/*
 * Gives a UI object press feedback: a press plays the "Lurch" clip from Resources, plays a click
 * sound and raises onTouched, and a completed click raises onClicked. Input comes from an
 * EventTrigger set up in Awake or, when animateonEventTrigger is false, from mouse polling in
 * Update. PlayAnimation steps the clip by hand in real time, so it still runs while Time.timeScale
 * is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonLurchController:MonoBehaviour
{
    Animation ani;
	AnimationClip lurchAnimation;
	AudioSource audioSource;
	AudioClip clickSound;
	
	public UnityEngine.Events.UnityEvent onClicked=new UnityEngine.Events.UnityEvent(); 
	public UnityEngine.Events.UnityEvent onTouched=new UnityEngine.Events.UnityEvent(); 
	public bool animateonEventTrigger=true;
	
	void Awake()
	{
		clickSound=Resources.Load("click",typeof(AudioClip)) as AudioClip;
		audioSource=gameObject.AddComponent<AudioSource>();
		audioSource.volume=1f;
		
		lurchAnimation=Resources.Load("Lurch",typeof(AnimationClip)) as AnimationClip;
		ani=gameObject.GetComponent<Animation>();
		if(ani==null){
				ani=gameObject.AddComponent<Animation>();
		}
		ani.AddClip(lurchAnimation,lurchAnimation.name);
		// Once stops the clip after one pass, and the high layer puts it ahead of clips on lower
		// layers.
		ani[lurchAnimation.name].wrapMode=WrapMode.Once;
		ani[lurchAnimation.name].layer=100;
		
		if(animateonEventTrigger)
		{
			
			// A fully transparent Image is added only if none exists, so pointer raycasts have a
			// graphic to hit and the object looks unchanged.
			if(this.GetComponent<Image>()==null)
			{
				var img=this.gameObject.AddComponent<Image>();
				img.color=new Color(1f,1f,1f,0f);
			}
			
			var etrigger=this.GetComponent<EventTrigger>();
			
			if(etrigger==null)
			{
				etrigger=this.gameObject.AddComponent<EventTrigger>();
			}
			
			EventTrigger.Entry onpointerDown=new EventTrigger.Entry();
			onpointerDown.eventID=EventTriggerType.PointerDown;
			onpointerDown.callback.AddListener(onPointerDown);  
			etrigger.triggers.Add(onpointerDown);
			
			EventTrigger.Entry onpointerClicked=new EventTrigger.Entry();
			onpointerClicked.eventID=EventTriggerType.PointerClick;
			onpointerClicked.callback.AddListener(onPointerClicked);  
			etrigger.triggers.Add(onpointerClicked);
		}
	}
	void OnEnable()
	{
		// Sampling frame zero and then stopping resets the object to the clip's first pose each
		// time it is enabled.
		ani[lurchAnimation.name].normalizedTime=0;
		ani.Play(lurchAnimation.name);
		ani.Sample();
		ani.Stop();
	}
	
	void OnDisable()
	{
		
	}

	
	void Update()
	{
		if(!animateonEventTrigger)
		{
			// A click needs both press and release strictly inside the object's world-space
			// rectangle; isPointerDown carries the press result to the release and is cleared on
			// every release.
			if (Input.GetMouseButtonDown(0)) {                
				var rectReceiver = GetComponent<RectTransform>();
				var pos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var posMin=(Vector2)rectReceiver.TransformPoint(rectReceiver.rect.min);
				var posMax=(Vector2)rectReceiver.TransformPoint(rectReceiver.rect.max);
				
				if( pos.x>posMin.x && pos.x<posMax.x 
				  	&& pos.y >posMin.y && pos.y<posMax.y )
				{
						onPointerDown();
						isPointerDown=true;
				}else{
						isPointerDown=false;
				}
							
			}
			
			if (Input.GetMouseButtonUp(0)) {                
				var rectReceiver = GetComponent<RectTransform>();
				var pos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var posMin=(Vector2)rectReceiver.TransformPoint(rectReceiver.rect.min);
				var posMax=(Vector2)rectReceiver.TransformPoint(rectReceiver.rect.max);
				
				if( pos.x>posMin.x && pos.x<posMax.x 
				  	&& pos.y >posMin.y && pos.y<posMax.y )
				{
						if(isPointerDown)onPointerClicked();
				}
						isPointerDown=false;
			}

		}
	}
	bool isPointerDown=false;
	
	void onPointerClicked(BaseEventData baseData=null)
	{
		onClicked.Invoke();
	}
	
	void onPointerDown(BaseEventData baseData=null)
	{
		if(! this.enabled )return;
		// Stops a running lurch so that a quick second tap restarts it, but this also ends every
		// other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine(PlayAnimation(ani,lurchAnimation.name,false));
		onTouched.Invoke();
		audioSource.PlayOneShot(clickSound);
	}
	
	/// <summary>
	/// With manual true, the clip is just played. Otherwise time advances by realtimeSinceStartup
	/// deltas: with a 0.5 s clip and 0.1 s frames, normalizedTime goes 0.2, 0.4 and so on up to
	/// 1.0, then the loop ends, or restarts at zero for Loop. The action runs one frame later.
	/// </summary>
	public IEnumerator PlayAnimation(Animation _animation,string clipName,bool manual,System.Action action=null){
		if(manual){
			_animation.Play(clipName);
			yield break;
		}
		
		var _animState=_animation[clipName];
		var isPlaying=true;
		float currentTime=0;
		float lastTime=0;
		float endTime=0;
		float deltaTime=0;
		
		_animation.Play(clipName);
		lastTime=Time.realtimeSinceStartup;
		while(isPlaying){
			endTime=Time.realtimeSinceStartup;
			deltaTime=endTime-lastTime;
			lastTime=endTime;
			currentTime+=deltaTime;
			_animState.normalizedTime=currentTime/_animState.length;
			_animation.Sample();
			if(currentTime>=_animState.length){
				if(_animState.wrapMode==WrapMode.Loop)
				{
					currentTime=0;
				}else{
					isPlaying=false;
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return null;
		
		if(action!=null)action();
	}
}
