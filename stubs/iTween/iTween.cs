// Stand-in for the iTween tweening library: MoveTo (x, y, z, islocal) and ValueTo (colours) over time with the game's frames (scaled
// time), with the easing curves the game names. Each tween is an iTween component added to its target
// that advances in Update, sends "onupdate" with the current value, and on its last frame sends
// "oncomplete" (with "oncompleteparams" if given) to "oncompletetarget" or its own object, then removes
// itself. Keys are read without regard to case ("easeType" and "easetype" alike).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind
	{
		Move,
		Value
	}

	private Kind m_kind;
	private Hashtable m_args;
	private float m_time;
	private float m_elapsed;
	private bool m_isLocal;
	private Vector3 m_fromPosition;
	private Vector3 m_toPosition;
	private Color m_fromValue;
	private Color m_toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = clean;
		tween.m_time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1f;
	}

	void Start()
	{
		if (m_args != null)
			Begin();
	}

	void Update()
	{
		if (m_args == null)
			return;
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		Apply(Ease(t));
		if (t >= 1f)
			Complete();
	}

	// The start values are taken when the tween starts, as the target stands then.
	private void Begin()
	{
		if (m_kind == Kind.Move)
		{
			m_isLocal = m_args.ContainsKey("islocal") && (bool)m_args["islocal"];
			m_fromPosition = m_isLocal ? transform.localPosition : transform.position;
			m_toPosition = m_fromPosition;
			if (m_args.ContainsKey("x"))
				m_toPosition.x = Convert.ToSingle(m_args["x"]);
			if (m_args.ContainsKey("y"))
				m_toPosition.y = Convert.ToSingle(m_args["y"]);
			if (m_args.ContainsKey("z"))
				m_toPosition.z = Convert.ToSingle(m_args["z"]);
		}
		else
		{
			m_fromValue = (Color)m_args["from"];
			m_toValue = (Color)m_args["to"];
		}
	}

	private float Ease(float t)
	{
		string ease = m_args.ContainsKey("easetype") ? m_args["easetype"].ToString() : "linear";
		if (ease == "easeInOutSine")
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		return t;
	}

	private void Apply(float t)
	{
		if (m_kind == Kind.Move)
		{
			Vector3 position = Vector3.Lerp(m_fromPosition, m_toPosition, t);
			if (m_isLocal)
				transform.localPosition = position;
			else
				transform.position = position;
			return;
		}
		Color value = Color.Lerp(m_fromValue, m_toValue, t);
		if (m_args.ContainsKey("onupdate"))
			Target(m_args, "onupdatetarget").SendMessage((string)m_args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
	}

	private void Complete()
	{
		Hashtable args = m_args;
		m_args = null;
		Destroy(this);
		if (!args.ContainsKey("oncomplete"))
			return;
		GameObject target = Target(args, "oncompletetarget");
		if (args.ContainsKey("oncompleteparams"))
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	private GameObject Target(Hashtable args, string key)
	{
		GameObject target = args.ContainsKey(key) ? args[key] as GameObject : null;
		return target != null ? target : gameObject;
	}
}
