// A plain stand-in for the Unity engine: drawing, sound, animation, cameras and clicks. Nothing is
// drawn or heard: each keeps the state that the host's screen print shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color c) { colors[name] = c; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1); }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }
		internal Material Clone()
		{
			Material m = new Material();
			foreach (var kv in offsets) m.offsets[kv.Key] = kv.Value;
			foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		internal override void CopyFrom(Component from, Func<object, object> map)
		{
			enabled = ((Renderer)from).enabled;
			material = ((Renderer)from).material.Clone();
		}
	}

	/// <summary>Its shape is the unit square around its object's world position, times its world scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		internal bool Holds(float x, float y)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return Math.Abs(x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(y - p.y) <= Math.Abs(s.y) / 2;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Frames that a sound which does not loop plays.</summary>
		public const int Length = 30;
		float level = 1;
		/// <summary>Kept between 0 and 1, as the engine keeps it.</summary>
		public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }
		public bool loop;
		int left;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; left = Length; }
		public void Stop() { isPlaying = false; }
		internal void EndOfFrame() { if (isPlaying && !loop && --left <= 0) isPlaying = false; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	/// <summary>Legacy animation: a clip plays Length frames divided by its speed, then stops.</summary>
	public class Animation : Behaviour
	{
		public const float Length = 60;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string clip;
		float played;
		public bool isPlaying { get { return clip != null && played < Length; } }
		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool IsPlaying(string name) { return isPlaying && clip == name; }
		public bool Play(string name) { clip = name; played = 0; return true; }
		public void Stop() { clip = null; }
		internal void EndOfFrame() { if (isPlaying) played += this[clip].speed; }
		internal override void CopyFrom(Component from, Func<object, object> map) { enabled = ((Animation)from).enabled; }
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	/// <summary>
	/// No controller: the state starts as "Base.Stand"; at the end of a frame an enabled Animator
	/// with a trigger set enters "Base." + the last trigger's name with a capital first letter.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		readonly List<string> triggers = new List<string>();
		public string state = "Base.Stand";
		public void SetTrigger(string name) { triggers.Remove(name); triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { fullPathHash = StringToHash(state) }; }
		public static int StringToHash(string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		internal void EndOfFrame()
		{
			if (!enabled || triggers.Count == 0) return;
			string t = triggers[triggers.Count - 1];
			state = "Base." + char.ToUpperInvariant(t[0]) + t.Substring(1);
			triggers.Clear();
		}
		internal override void CopyFrom(Component from, Func<object, object> map) { enabled = ((Animator)from).enabled; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	/// <summary>Screen x,y are world x,y; rays run along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main {
			get {
				GameObject go = GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, float.NegativeInfinity), new Vector3(0, 0, 1)); }
	}

	public static class Physics
	{
		/// <summary>The enabled collider nearest the camera (smallest z) whose square holds the ray's x,y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.SceneObjects()) {
				Collider c = go.GetComponent<Collider>();
				if (c == null || !c.enabled || !c.Holds(ray.origin.x, ray.origin.y)) continue;
				float z = go.transform.position.z;
				if (hit.transform is null || z < best) { best = z; hit.transform = go.transform; }
			}
			return !(hit.transform is null);
		}
	}
}
