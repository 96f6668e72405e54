// Stand-in for Unity's Component and Behaviour (UnityEngine): owner object, shortcuts, GetComponent*, messages, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.CompareTag(t);
		public Renderer renderer => go.renderer;
		public AudioSource audio => go.audio;
		public Camera camera => go.camera;
		public Collider collider => go.collider;
		public GUIText guiText => go.guiText;
		public ParticleSystem particleSystem => go.particleSystem;
		public Animation animation => go.animation;

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() where T : Component => go.GetComponentInParent<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && go != null && !go.isAsset && go.activeInHierarchy)
					if (value) Runtime.Activate(b); else Runtime.Deactivate(b);
			}
		}
	}
}
