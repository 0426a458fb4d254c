// Stand-in for the iTween library: linear moves and shakes, run frame by frame.
using System.Collections;
using UnityEngine;

public class iTween:MonoBehaviour
{
	static System.Random random=new System.Random(1);
	Vector3 from,to;
	bool shake,local;
	float time,elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash=new Hashtable();
		for(int i=0;i+1<args.Length;i+=2)hash[args[i]]=args[i+1];
		return hash;
	}

	public static void MoveFrom(GameObject target,Vector3 position,float time)
	{
		var to=target.transform.position;
		target.transform.position=position;
		add(target,false,position,to,false,time);
	}

	public static void MoveTo(GameObject target,Hashtable args)
	{
		bool local=args["islocal"] is bool b&&b;
		var t=target.transform;
		add(target,false,local?t.localPosition:t.position,(Vector3)args["position"],local,(float)args["time"]);
	}

	public static void ShakePosition(GameObject target,Vector3 amount,float time)
	{
		add(target,true,target.transform.localPosition,amount,true,time);
	}

	// A new tween replaces the one of its kind running on the object.
	static void add(GameObject target,bool shake,Vector3 from,Vector3 to,bool local,float time)
	{
		foreach(var old in target.transform.GetComponents<iTween>())
		{
			if(old.shake!=shake)continue;
			if(shake)from=old.from;
			old.enabled=false;
			Destroy(old);
		}
		var tween=target.AddComponent<iTween>();
		tween.shake=shake;
		tween.from=from;
		tween.to=to;
		tween.local=local;
		tween.time=time;
	}

	void Update()
	{
		elapsed+=Time.deltaTime;
		float t=time>0f?Mathf.Min(elapsed/time,1f):1f;
		// Moves are linear from start to end, whereas iTween's moves default to an easeOutExpo
		// curve.
		var p=from+(to-from)*t;
		if(shake)p=t<1f?from+new Vector3(to.x*next(),to.y*next(),to.z*next()):from;
		if(local)transform.localPosition=p;else transform.position=p;
		if(t>=1f)Destroy(this);
	}

	static float next(){return (float)(random.NextDouble()*2.0-1.0);}
}
