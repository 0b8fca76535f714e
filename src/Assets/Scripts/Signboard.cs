using UnityEngine;
using System.Collections.Generic;

// A board facing the camera (telops, balloons) that plays a timeline of events, in seconds after Init.
public class Signboard : MonoBehaviour
{
	enum EV { FADE_IN, FADE_OUT, MOVE, ZOOM, ROTATE, SOUND, PERIOD, END }
	class Event
	{
		public EV type;
		public float time, term;
		public Vector3 to, fr;
		public Game.SE se;
		public bool started;
	}
	public bool IsPeriod { get; private set; }	// the period time has passed (until the next Init)

	List<Event> events;
	Renderer cmpRen;
	Vector3 baseScale, baseAngle;	// as the prefab has them
	Vector3 fitScale, zoom;
	float count, alpha;

	void Awake()
	{
		events    = new List<Event>();
		cmpRen    = GetComponent<Renderer>();
		baseScale = fitScale = transform.localScale;
		baseAngle = transform.localEulerAngles;
		zoom      = Vector3.one;
		cmpRen.enabled = false;
	}
	void Update()
	{
		if (events.Count == 0) return;
		count += Time.deltaTime;
		for (int i = 0; i < events.Count; i++) {
			Event ev = events[i];
			if (count < ev.time) continue;
			float per = ev.term <= 0 ? 1 : Mathf.Min((count - ev.time) / ev.term, 1);
			float smooth = Mathf.SmoothStep(0, 1, per);
			switch (ev.type) {
			case EV.FADE_IN:
				SetAlpha(per);
				break;
			case EV.FADE_OUT:
				if (!ev.started) ev.fr.x = alpha;
				SetAlpha(Mathf.Lerp(ev.fr.x, 0, per));
				break;
			case EV.MOVE:
				if (!ev.started) ev.fr = transform.position;
				transform.position = Vector3.Lerp(ev.fr, Camera.main.ViewportToWorldPoint(ev.to), smooth);
				break;
			case EV.ZOOM:
				if (!ev.started) ev.fr = zoom;
				zoom = Vector3.Lerp(ev.fr, ev.to, smooth);
				ApplyScale();
				break;
			case EV.ROTATE:
				if (!ev.started) ev.fr = transform.localEulerAngles;
				transform.localEulerAngles = Vector3.Lerp(ev.fr, ev.to, smooth);
				break;
			case EV.SOUND:
				Sound.Play(ev.se);
				break;
			case EV.PERIOD:
				IsPeriod = true;
				break;
			case EV.END:
				Disable();
				return;
			}
			ev.started = true;
			if (1 <= per) events.RemoveAt(i--);
		}
	}
	void SetAlpha(float a)
	{
		alpha = a;
		Color col = cmpRen.material.color;
		cmpRen.material.color = new Color(col.r, col.g, col.b, a);
	}
	void ApplyScale()
	{
		transform.localScale = new Vector3(fitScale.x * zoom.x, fitScale.y * zoom.y, fitScale.z * zoom.z);
	}
	Event Add(EV type, float time, float term)
	{
		Event ev = new Event();
		ev.type = type;
		ev.time = time;
		ev.term = term;
		events.Add(ev);
		return ev;
	}

	// Art: Material/Signboard/<nam>
	public void SetMaterial(string nam)
	{
		cmpRen.material = Resources.Load("Material/Signboard/" + nam) as Material;
		SetAlpha(alpha);
	}
	// Clears the timeline and hides it
	public void Init()
	{
		events.Clear();
		count = 0;
		IsPeriod = false;
		zoom = Vector3.one;
		fitScale = baseScale;
		ApplyScale();
		transform.localEulerAngles = baseAngle;
		cmpRen.enabled = false;
	}
	// Clears the timeline and shows it at viewport x, y, depth z
	public void Init(Vector3 pos)
	{
		Init();
		transform.position = Camera.main.ViewportToWorldPoint(pos);
		SetAlpha(1);
		cmpRen.enabled = true;
	}
	// Width = rate x the width the camera sees
	public void SetScaleFitX(float rate)
	{
		float width = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - Camera.main.ViewportToWorldPoint(Vector3.zero).x;
		fitScale = baseScale * (rate * width / baseScale.x);
		ApplyScale();
	}
	// Hides it and stops its timeline
	public void Disable()
	{
		events.Clear();
		cmpRen.enabled = false;
	}

	// Events: at time t, over d seconds
	public void AddFadeIn(float t, float d)		{ Add(EV.FADE_IN, t, d); }
	public void AddFadeOut(float t, float d)	{ Add(EV.FADE_OUT, t, d); }
	public void AddMove(float t, float d, Vector3 pos)		{ Add(EV.MOVE, t, d).to = pos; }	// to viewport x, y, depth
	public void AddZoom(float t, float d, Vector3 scale)	{ Add(EV.ZOOM, t, d).to = scale; }	// times the size set
	public void AddRotate(float t, float d, Vector3 angle)	{ Add(EV.ROTATE, t, d).to = angle; }
	public void AddSound(float t, Game.SE se)	{ Add(EV.SOUND, t, 0).se = se; }
	public void AddPeriod(float t)				{ Add(EV.PERIOD, t, 0); }
	public void AddEnd(float t)					{ Add(EV.END, t, 0); }
}
