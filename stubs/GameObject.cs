// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour). The scene that Unity would load is not written, so
// GameObject.Find makes what it does not find. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Component =>
			StandIn.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			StandIn.roots.Add(this);
		}

		/// <summary>The object at this path, active or not; made, with its missing parents, where none is.
		/// A name without '/' matches the first object of that name anywhere.</summary>
		public static GameObject Find(string path)
		{
			// Where nothing matches, Unity's GameObject.Find returns null, and it skips inactive
			// objects; this stub creates what is missing and returns inactive objects as well.
			if(!path.Contains('/'))
			{
				return StandIn.AllObjects().FirstOrDefault(g => g.name == path) ?? new GameObject(path);
			}
			string[] parts = path.Split('/');
			GameObject root = StandIn.roots.FirstOrDefault(g => g.name == parts[0]) ?? new GameObject(parts[0]);
			return root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
		}

		/// <summary>Behaviours that this makes active in the hierarchy get OnEnable.</summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			// Deactivating an object calls no OnDisable here, while Unity calls OnDisable on each
			// behaviour that leaves the active hierarchy.
			if(wasActive || !activeInHierarchy) return;
			foreach(GameObject shown in StandIn.Tree(new[] { transform }).Where(g => g.activeInHierarchy).ToList())
			{
				foreach(MonoBehaviour behaviour in shown.components.OfType<MonoBehaviour>().ToList()) behaviour.Call("OnEnable");
			}
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type) ?? AddComponent(typeof(GameObject).Assembly.GetType(type));

		/// <summary>
		/// A missing component is added and returned here, where Unity's GetComponent returns null.
		/// </summary>
		Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ?? AddComponent(type);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public bool TryGetComponent<T>(out T component) where T : Component
		{
			component = components.OfType<T>().FirstOrDefault();
			return component != null;
		}

		Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			// Awake runs at once here even on an inactive object, while Unity waits until the
			// object is first active.
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			if(activeInHierarchy) (component as MonoBehaviour)?.Call("OnEnable");
			return component;
		}

		/// <summary>Calls the named method, of any access, on each of this object's behaviours that has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			// A message that no behaviour receives passes silently here, whereas Unity's
			// SendMessage with this signature logs an error.
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public bool TryGetComponent<T>(out T component) where T : Component => gameObject.TryGetComponent(out component);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	public enum Space { World }

	/// <summary>Local values only: world values do not follow the parent, since nothing is drawn.</summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position { get => localPosition; set => localPosition = value; }
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Vector3 forward { get => localRotation * new Vector3(0f, 0f, 1f); set => localRotation = Quaternion.LookRotation(value); }

		public Transform parent { get => parentTransform; set => SetParent(value, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if(parentTransform != null) parentTransform.children.Remove(this);
			else StandIn.roots.Remove(gameObject);
			parentTransform = newParent;
			if(newParent != null) newParent.children.Add(this);
			else StandIn.roots.Add(gameObject);
		}

		/// <summary>The object at this path below this transform; made where none is.</summary>
		public Transform Find(string path)
		{
			Transform found = this;
			foreach(string part in path.Split('/'))
			{
				Transform child = found.children.FirstOrDefault(c => c.name == part);
				if(child == null)
				{
					child = new GameObject(part).transform;
					child.SetParent(found, false);
				}
				found = child;
			}
			return found;
		}

		/// <summary>Turns about the world axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => localRotation = Quaternion.Euler(xAngle, yAngle, zAngle) * localRotation;

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 pivot;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		internal bool started;
		internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		internal bool Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			method?.Invoke(this, args);
			return method != null;
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			StandIn.invokes.Add(new StandIn.Invocation { target = this, method = methodName, due = Time.now + time, rate = repeatRate });

		public void CancelInvoke(string methodName) => StandIn.invokes.RemoveAll(i => i.target == this && i.method == methodName);

		/// <summary>Runs the routine to its first yield now, then one step a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine.MoveNext()) coroutines.Add(routine);
			return new Coroutine();
		}

		public void StopAllCoroutines() => coroutines.Clear();
	}
}
