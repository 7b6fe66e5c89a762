// A stand-in for iTween, the third-party tween library: only Hash and MoveTo, written from the game's calls.
// The moving object gets an iTween component that the engine updates each frame; the ease is easeOutExpo,
// the one the game asks for.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, start;
	bool moving;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// "x", "y", "z": the world target (unnamed ones stay); "time", "delay" in seconds
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		Vector3 p = target.transform.position;
		tween.to = new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
		tween.time = Get(args, "time", 1);
		tween.start = Time.time + Get(args, "delay", 0);
	}

	static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	void Update()
	{
		if (Time.time < start)
			return;
		if (!moving)
			from = transform.position;
		moving = true;
		float t = time > 0 ? Mathf.Clamp01((Time.time - start) / time) : 1;
		transform.position = t < 1 ? from + (to - from) * (1 - MathF.Pow(2, -10 * t)) : to;
		if (t == 1)
			Destroy(this);
	}
}
