// Stand-in for the iTween tweening library: MoveTo slides the target's x to "x" over iTween's
// default time of 1 s, after "delay" seconds, locally where "islocal"; every ease is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutBounce }
	public enum LoopType { none }

	Hashtable args;
	float waited, done = -1, from;

	public static Hashtable Hash (params object[] args)
	{
		var hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		target.AddComponent<iTween> ().args = args;
	}

	void Update ()
	{
		waited += Time.deltaTime;
		if (waited < (float)(args ["delay"] ?? 0f))
			return;
		bool local = (bool)(args ["islocal"] ?? false);
		Vector3 p = local ? transform.localPosition : transform.position;
		if (done < 0)
			from = p.x;
		done = Math.Min (Math.Max (done, 0) + Time.deltaTime, 1);
		p.x = from + ((float)args ["x"] - from) * done;
		if (local)
			transform.localPosition = p;
		else
			transform.position = p;
		enabled = done < 1;
	}
}
