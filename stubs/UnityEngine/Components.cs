// Stand-in for the Unity engine (UnityEngine): the built-in components that the scripts use, and WWW.
// No renderer, physics engine or audio: each keeps the state that Unity would show or play.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Without a mesh this gives a zero-size box at the object's position, whereas Unity's
		/// Renderer.bounds spans the rendered geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// From the sprite's size and pivot, the lossy scale and the position.
		public override Bounds bounds
		{
			get {
				if (sprite == null) { return base.bounds; }
				Vector3 s = transform.lossyScale;
				Vector3 size = new Vector3(Math.Abs(sprite.size.x * s.x), Math.Abs(sprite.size.y * s.y), 0f);
				Vector3 c = transform.position + new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0f);
				return new Bounds(c, size);
			}
		}
	}

	public class Collider2D : Behaviour
	{
		// Host part: the box size in local units; zero takes the sprite's bounds.
		public Vector2 size;

		internal Bounds Area()
		{
			SpriteRenderer r = GetComponent<SpriteRenderer>();
			if (size.x == 0f && r != null && r.sprite != null) { return r.bounds; }
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
		}
	}

	/// <summary>
	/// Empty here, so nothing moves under gravity or forces as it would with Unity's Rigidbody2D;
	/// the host only checks for it when deciding which colliders raise trigger messages.
	/// </summary>
	public class Rigidbody2D : Component { }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public bool loop;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length, bool loop = false) { this.name = name; this.length = length; this.loop = loop; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	// Plays one clip; its events call their methods on the object when their time is reached.
	internal class ClipPlayer
	{
		internal AnimationClip clip;
		internal float time;
		internal bool playing, fresh;

		internal void Start(AnimationClip c, float at) { clip = c; time = at; playing = c != null; fresh = true; }

		internal void Advance(GameObject go, float dt)
		{
			if (!playing) { return; }
			float prev = fresh ? time - 1e-6f : time;
			fresh = false;
			time += dt;
			Fire(go, prev, Math.Min(time, clip.length));
			if (time < clip.length) { return; }
			if (clip.loop && clip.length > 0f) {
				time -= clip.length;
				Fire(go, -1e-6f, time);
			} else {
				time = clip.length;
				playing = false;
			}
		}

		void Fire(GameObject go, float from, float to)
		{
			foreach (AnimationEvent e in clip.events) {
				if (e.time > from && e.time <= to) { go.SendMessage(e.functionName); }
			}
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically;
		internal ClipPlayer player = new ClipPlayer();
		internal bool started;

		public bool isPlaying { get { return player.playing; } }
		public void Play() { player.Start(clip, 0f); }
		/// <summary>
		/// Unlike Unity's Animation.Stop, which also rewinds, this keeps the clip's current time.
		/// </summary>
		public void Stop() { player.playing = false; }
		public void Rewind() { player.time = 0f; player.fresh = true; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		// Host part: the named states and the one that plays when the object starts.
		public Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
		public string defaultState;
		internal ClipPlayer player = new ClipPlayer();
		internal bool started;

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		/// <summary>
		/// The layer argument is ignored, and an unknown state name throws KeyNotFoundException
		/// instead of Unity's logged warning.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			AnimationClip c = states[stateName];
			player.Start(c, normalizedTime * c.length);
		}
		internal string State { get { return player.clip == null ? null : player.clip.name; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		internal AudioClip played;
		internal float startTime;

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { played = clip; startTime = Time.time + delay; }
		public bool isPlaying { get { return played != null && Time.time < startTime + played.length; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;
		/// <summary>
		/// A fixed screen height of 720 pixels, where Unity's follows the actual screen.
		/// </summary>
		public const float pixelHeight = 720f;
		public float pixelWidth { get { return pixelHeight * aspect; } }

		/// <summary>
		/// Returns the first enabled camera on an active object; Unity picks the camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main
		{
			get {
				foreach (GameObject go in Host.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) { return c; }
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
				c.y + (p.y / pixelHeight * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * pixelWidth,
				((p.y - c.y) / orthographicSize + 1f) / 2f * pixelHeight, 0f);
		}
	}

	public class RectTransform : Component
	{
		public Rect rect;
		public Vector3 localPosition { get { return transform.localPosition; } set { transform.localPosition = value; } }
	}

	// An HTTP GET of the URL. The requests honour the http_proxy setting.
	public class WWW
	{
		readonly Task<string[]> request;

		public WWW(string url) { request = Get(url); }

		static async Task<string[]> Get(string url)
		{
			try {
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }) {
					HttpResponseMessage r = await client.GetAsync(url);
					string body = await r.Content.ReadAsStringAsync();
					return new[] { body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase };
				}
			} catch (Exception e) {
				return new[] { string.Empty, e.Message };
			}
		}

		internal void Wait() { request.Wait(); }
		public string text { get { return request.Result[0]; } }
		public string error { get { return request.Result[1]; } }
	}
}
