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
		public bool active { get => go.active; set => go.active = value; }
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
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
		public T GetComponentInParent<T>() where T : Component => go.GetComponentInParent<T>();

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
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
