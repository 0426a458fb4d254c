// Stand-in for the Unity engine: the members the scripts call, and a frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		static bool alive(Object o){return !ReferenceEquals(o,null)&&!o.destroyed;}
		public static bool operator==(Object a,Object b){return alive(a)?ReferenceEquals(a,b):!alive(b);}
		public static bool operator!=(Object a,Object b){return !(a==b);}

		public static void Destroy(Object obj,float t=0f){Engine.doomed.TryAdd(obj,Time.realtimeSinceStartup+t);}
		public static Object FindObjectOfType(Type type){return Engine.live().FirstOrDefault(type.IsInstanceOfType);}
		public static T[] FindObjectsOfType<T>(){return Engine.live().OfType<T>().ToArray();}

		public static Object Instantiate(Object original,Transform parent)
		{
			var map=new Dictionary<Object,Object>();
			var copy=clone(original as GameObject??((Component)original).gameObject,map);
			copy.name+="(Clone)";
			foreach(var p in map)
			{
				if(p.Key is GameObject)continue;
				foreach(var f in p.Key.GetType().GetFields(BindingFlags.Instance|BindingFlags.Public))
				{
					if(f.IsNotSerialized)continue;
					var v=f.GetValue(p.Key);
					f.SetValue(p.Value,v is Object o&&map.TryGetValue(o,out var m)?m:v);
				}
			}
			copy.transform.SetParent(parent);
			copy.sync();
			return map[original];
		}

		static GameObject clone(GameObject g,Dictionary<Object,Object> map)
		{
			var c=new GameObject(g.name){activeSelf=g.activeSelf};
			map[g]=c;
			map[g.transform]=c.transform;
			foreach(var k in g.components.Skip(1))map[k]=c.add((Component)Activator.CreateInstance(k.GetType()));
			foreach(var t in g.transform.children)clone(t.gameObject,map).transform.SetParent(c.transform);
			return c;
		}
	}

	public class GameObject:Object
	{
		internal List<Component> components=new List<Component>();
		public Transform transform;
		public bool activeSelf{get;internal set;}=true;
		public bool activeInHierarchy{get{return activeSelf&&(transform.parent is null||transform.parent.gameObject.activeInHierarchy);}}

		public GameObject(string name)
		{
			this.name=name;
			transform=(Transform)add(new RectTransform());
			Engine.objects.Add(this);
		}

		internal Component add(Component c)
		{
			c.gameObject=this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T:Component,new()
		{
			var c=(T)add(new T());
			(c as MonoBehaviour)?.sync();
			return c;
		}

		public T GetComponent<T>(){return components.OfType<T>().FirstOrDefault();}

		public void SetActive(bool value)
		{
			if(activeSelf==value)return;
			activeSelf=value;
			sync();
		}

		internal void sync()
		{
			foreach(var b in components.OfType<MonoBehaviour>().ToArray())b.sync();
			foreach(var t in transform.children.ToArray())t.gameObject.sync();
		}

		public static GameObject Find(string name){return Engine.objects.FirstOrDefault(g=>g.name==name&&g.activeInHierarchy);}
	}

	public class Component:Object
	{
		public GameObject gameObject{get;internal set;}
		public Transform transform{get{return gameObject.transform;}}
		public T GetComponent<T>(){return gameObject.GetComponent<T>();}
		public T[] GetComponents<T>(){return gameObject.components.OfType<T>().ToArray();}

		public T GetComponentInChildren<T>(bool includeInactive=false)
		{
			if(!includeInactive&&!gameObject.activeInHierarchy)return default;
			var c=GetComponent<T>();
			foreach(var t in transform.children)
			{
				if(c!=null)break;
				c=t.GetComponentInChildren<T>(includeInactive);
			}
			return c;
		}

		public T GetComponentInParent<T>()
		{
			var c=GetComponent<T>();
			return c==null&&transform.parent!=null?transform.parent.GetComponentInParent<T>():c;
		}
	}

	public class MonoBehaviour:Component
	{
		/// <summary>
		/// This is a plain field, so setting it sends no OnEnable or OnDisable until sync runs. In
		/// Unity, the enabled property sends them at once.
		/// </summary>
		public bool enabled=true;
		internal bool awoken,on,started;

		// Sends Awake once the object is first active, then OnEnable or OnDisable as that changes.
		internal void sync()
		{
			if(gameObject.activeInHierarchy&&!awoken){awoken=true;send("Awake");}
			bool active=gameObject.activeInHierarchy&&enabled&&!destroyed;
			if(active==on)return;
			on=active;
			// Coroutines stop here whenever the behaviour goes off, including when only enabled
			// was cleared. Unity keeps them running when just the behaviour is disabled.
			if(!on)StopAllCoroutines();
			send(on?"OnEnable":"OnDisable");
		}

		internal void send(string message)
		{
			GetType().GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)?.Invoke(this,null);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			var r=new Engine.Routine{owner=this,it=routine};
			Engine.routines.Add(r);
			Engine.step(r);
		}

		public void StopAllCoroutines(){Engine.routines.RemoveAll(r=>r.owner==this);}
	}

	// The host's side: one Frame call runs one frame of the given length.
	public static class Engine
	{
		internal class Routine{public MonoBehaviour owner;public IEnumerator it;public int frame;public float at;public bool endOfFrame;}
		internal static List<GameObject> objects=new List<GameObject>();
		internal static List<Routine> routines=new List<Routine>();
		internal static Dictionary<Object,float> doomed=new Dictionary<Object,float>();
		static int frame;

		internal static IEnumerable<Component> live(){return objects.Where(g=>g.activeInHierarchy).SelectMany(g=>g.components).ToArray();}
		static MonoBehaviour[] running(){return live().OfType<MonoBehaviour>().Where(b=>b.on&&b.enabled).ToArray();}

		internal static void step(Routine r)
		{
			if(!r.it.MoveNext()){routines.Remove(r);return;}
			r.frame=frame;
			r.endOfFrame=r.it.Current is WaitForEndOfFrame;
			r.at=Time.realtimeSinceStartup+(r.it.Current is WaitForSeconds w?w.seconds:0f);
		}

		static void resume(bool endOfFrame)
		{
			foreach(var r in routines.ToArray())
			{
				if(routines.Contains(r)&&r.endOfFrame==endOfFrame&&(endOfFrame||frame>r.frame&&Time.realtimeSinceStartup>=r.at))step(r);
			}
		}

		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime=seconds;
			Time.realtimeSinceStartup+=seconds;
			// Each call is checked again, since an earlier one may have switched the behaviour off.
			foreach(var b in running())
			{
				if(!b.started&&b.on&&b.enabled){b.started=true;b.send("Start");}
			}
			foreach(var b in running())
			{
				if(b.started&&b.on&&b.enabled)b.send("Update");
			}
			resume(false);
			resume(true);
			Input.buttonDown=Input.buttonUp=false;
			foreach(var d in doomed.Where(d=>d.Value<=Time.realtimeSinceStartup).ToArray())kill(d.Key);
		}

		internal static void kill(Object o)
		{
			doomed.Remove(o);
			o.destroyed=true;
			if(o is GameObject g)
			{
				g.transform.SetParent(null);
				foreach(var t in g.transform.children.ToArray())kill(t.gameObject);
				foreach(var c in g.components.ToArray())kill(c);
				objects.Remove(g);
			}
			else if(o is Component c)
			{
				c.gameObject.components.Remove(c);
				// A destroyed behaviour gets neither OnDisable nor OnDestroy here, whereas Unity
				// sends both.
				if(c is MonoBehaviour b){b.on=false;b.StopAllCoroutines();}
			}
		}

		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			Resources.assets.Clear();
		}
	}

	public class WaitForEndOfFrame{}
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds){this.seconds=seconds;}
	}

	public class Transform:Component
	{
		internal List<Transform> children=new List<Transform>();
		public Vector3 localPosition;
		public Transform parent{get;private set;}
		public Transform root{get{return parent is null?this:parent.root;}}
		public int childCount{get{return children.Count;}}
		public Vector3 position
		{
			get{return parent is null?localPosition:parent.TransformPoint(localPosition);}
			set{localPosition=parent is null?value:value-parent.position;}
		}

		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent=p;
			p?.children.Add(this);
		}

		/// <summary>
		/// Adds the position alone and ignores rotation and scale, whereas Unity applies the full
		/// transform.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point){return position+point;}
		public Transform GetChild(int index){return children[index];}
		public int GetSiblingIndex(){return parent.children.IndexOf(this);}
		public void SetAsLastSibling(){SetParent(parent);}

		public Transform Find(string path)
		{
			var t=this;
			foreach(var n in path.Split('/'))t=t?.children.FirstOrDefault(c=>c.gameObject.name==n);
			return t;
		}
	}

	public class RectTransform:Transform
	{
		public enum Axis{Horizontal,Vertical}
		public Vector2 sizeDelta;
		public Vector2 pivot=new Vector2(0.5f,0.5f);
		/// <summary>
		/// Built from sizeDelta and pivot alone. Unity gives this size only when the anchors meet
		/// at one point.
		/// </summary>
		public Rect rect{get{return new Rect(-pivot.x*sizeDelta.x,-pivot.y*sizeDelta.y,sizeDelta.x,sizeDelta.y);}}

		public void SetSizeWithCurrentAnchors(Axis axis,float size)
		{
			var s=sizeDelta;
			if(axis==Axis.Horizontal)s.x=size;else s.y=size;
			if(s.x==sizeDelta.x&&s.y==sizeDelta.y)return;
			sizeDelta=s;
			foreach(var b in GetComponents<MonoBehaviour>())
			{
				if(b.on)b.send("OnRectTransformDimensionsChange");
			}
		}
	}

	public struct Vector2
	{
		public float x,y;
		public Vector2(float x,float y){this.x=x;this.y=y;}
		public static Vector2 operator+(Vector2 a,Vector2 b){return new Vector2(a.x+b.x,a.y+b.y);}
		public static Vector2 operator-(Vector2 a,Vector2 b){return new Vector2(a.x-b.x,a.y-b.y);}
		public static implicit operator Vector3(Vector2 v){return new Vector3(v.x,v.y,0f);}
		public static implicit operator Vector2(Vector3 v){return new Vector2(v.x,v.y);}
	}

	public struct Vector3
	{
		public float x,y,z;
		public Vector3(float x,float y,float z){this.x=x;this.y=y;this.z=z;}
		public static Vector3 operator+(Vector3 a,Vector3 b){return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);}
		public static Vector3 operator-(Vector3 a,Vector3 b){return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);}
		public static Vector3 operator*(Vector3 a,float d){return new Vector3(a.x*d,a.y*d,a.z*d);}
		public override string ToString(){return $"({x}, {y}, {z})";}
	}

	public struct Rect
	{
		public float x,y,width,height;
		public Rect(float x,float y,float width,float height){this.x=x;this.y=y;this.width=width;this.height=height;}
		public Vector2 min{get{return new Vector2(x,y);}}
		public Vector2 max{get{return new Vector2(x+width,y+height);}}
		public Vector2 center{get{return new Vector2(x+width/2f,y+height/2f);}}
	}

	public struct Color
	{
		public float r,g,b,a;
		public Color(float r,float g,float b,float a){this.r=r;this.g=g;this.b=b;this.a=a;}
	}

	public static class Mathf
	{
		public static float Min(float a,float b){return Math.Min(a,b);}
		public static float Abs(float f){return Math.Abs(f);}
	}

	public static class Time
	{
		public static float realtimeSinceStartup{get;internal set;}
		public static float deltaTime{get;internal set;}
	}

	// The host sets the pointer; a button's down and up last one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown,buttonUp;
		/// <summary>
		/// Only button 0 is ever reported here, whereas Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button){return button==0&&buttonDown;}
		public static bool GetMouseButtonUp(int button){return button==0&&buttonUp;}
	}

	public class Camera:Component
	{
		public static Camera main{get{return FindObjectOfType(typeof(Camera)) as Camera;}}
		/// <summary>
		/// Returns its input, so screen and world points coincide. Unity maps the point through the
		/// camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position){return position;}
	}

	// Assets the host registered, by path.
	public static class Resources
	{
		public static Dictionary<string,Object> assets=new Dictionary<string,Object>();

		public static Object Load(string path,Type type)
		{
			assets.TryGetValue(path,out var o);
			if(o is GameObject g&&typeof(Component).IsAssignableFrom(type))return g.components.FirstOrDefault(type.IsInstanceOfType);
			return type.IsInstanceOfType(o)?o:null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string,int> ints=new Dictionary<string,int>();
		public static int GetInt(string key,int defaultValue){return ints.TryGetValue(key,out var v)?v:defaultValue;}
		public static void SetInt(string key,int value){ints[key]=value;}
		/// <summary>
		/// Values live only in memory and Save does nothing, whereas Unity writes them to disk.
		/// </summary>
		public static void Save(){}
		public static void DeleteAll(){ints.Clear();}
	}

	public class AudioClip:Object{}
	public class Sprite:Object{}
	public class AnimationClip:Object{public float length;}

	public class AudioSource:Component
	{
		public float volume;
		public List<AudioClip> played=new List<AudioClip>();
		public void PlayOneShot(AudioClip clip){played.Add(clip);}
	}

	public enum WrapMode{Default,Once,Loop}

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float normalizedTime,length;
	}

	public class Animation:Component
	{
		Dictionary<string,AnimationState> states=new Dictionary<string,AnimationState>();
		public bool isPlaying;
		public AnimationState this[string name]{get{return states[name];}}
		public void AddClip(AnimationClip clip,string newName){states[newName]=new AnimationState{length=clip.length};}
		/// <summary>
		/// Play only sets a flag. The state's normalizedTime never advances by itself and Sample
		/// poses nothing, unlike Unity.
		/// </summary>
		public void Play(string animation){isPlaying=true;}
		public void Stop(){isPlaying=false;}
		public void Sample(){}
	}

	public class Animator:Component
	{
		Dictionary<string,bool> bools=new Dictionary<string,bool>();
		public void SetBool(string name,bool value){bools[name]=value;}
		public bool GetBool(string name){return bools.TryGetValue(name,out var v)&&v;}
	}
}

namespace UnityEngine.UI
{
	public class Text:Component{public string text;}
	public class ScrollRect:Component{public RectTransform content;}

	public class Image:Component
	{
		public Color color;
		public Sprite sprite;
		public float fillAmount=1f;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call){calls+=call;}
		public void Invoke(){calls?.Invoke();}
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call){calls+=call;}
		public void Invoke(T0 arg0){calls?.Invoke(arg0);}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData{}
	public enum EventTriggerType{PointerDown,PointerClick}

	// The host delivers a press through OnPointerDown and OnPointerClick.
	public class EventTrigger:Component
	{
		public class TriggerEvent:Events.UnityEvent<BaseEventData>{}
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback=new TriggerEvent();
		}
		public List<Entry> triggers=new List<Entry>();

		public void OnPointerDown(BaseEventData eventData){fire(EventTriggerType.PointerDown,eventData);}
		public void OnPointerClick(BaseEventData eventData){fire(EventTriggerType.PointerClick,eventData);}
		void fire(EventTriggerType id,BaseEventData eventData)
		{
			foreach(var e in triggers)
			{
				if(e.eventID==id)e.callback.Invoke(eventData);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene{public int buildIndex;}

	public static class SceneManager
	{
		// The host's scene builder, run again on every load.
		public static Action builder;
		/// <summary>
		/// Always returns a scene with buildIndex 0, whereas Unity reports the scene actually open.
		/// </summary>
		public static Scene GetActiveScene(){return new Scene();}

		/// <summary>
		/// Ignores the index, destroys the old roots and runs the builder within this call. In
		/// Unity, the load completes in the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			var prefabs=Resources.assets.Values.OfType<GameObject>().Select(p=>p.transform.root).ToList();
			foreach(var g in Engine.objects.Where(g=>g.transform.parent is null&&!prefabs.Contains(g.transform)).ToArray())Engine.kill(g);
			builder();
		}
	}
}
