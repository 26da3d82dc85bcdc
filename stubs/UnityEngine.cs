// Stand-in for the Unity engine's objects and its frame loop: only what the game's scripts call,
// doing the plain thing they rely on. Unity itself is not rebuilt: no renderer, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		// False in an if when null or destroyed, as in Unity.
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		// Copies the object with its children and components (their fields copied); the copy is
		// part of the scene.
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = original.Copy();
			Host.roots.Add(copy);
			Host.Awake(copy);
			return copy;
		}

		// Removes the object at the end of the frame.
		public static void Destroy(Object o)
		{
			Host.doomed.Add((GameObject)o);
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			foreach (Type type in components)
			{
				Add((Component)Activator.CreateInstance(type));
			}
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return c as T;
				}
			}
			return null;
		}

		public Component[] GetComponents()
		{
			return components.ToArray();
		}

		// Calls the named method, public or not, on each script of the object, as Unity does for
		// messages, animation events and collisions.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
				{
					m.Call(methodName, value);
				}
			}
		}

		internal GameObject Copy()
		{
			GameObject g = new GameObject(name);
			g.activeSelf = activeSelf;
			g.components.Clear();
			foreach (Component c in components)
			{
				Component k = c.Copy(g);
				g.components.Add(k);
				if (k is Transform)
				{
					g.transform = (Transform)k;
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy().transform.SetParent(g.transform);
			}
			return g;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		// What the component does when its object first goes live, before its first Update.
		internal virtual void Begin()
		{
		}

		internal virtual Component Copy(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.started = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}

		// A direct child by name, inactive ones too; null where there is none.
		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				if (child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			else
			{
				Host.roots.Remove(gameObject);
			}
			parent = p;
			p.children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal override Component Copy(GameObject owner)
		{
			Transform t = (Transform)base.Copy(owner);
			t.parent = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class MonoBehaviour : Component
	{
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Runs the coroutine at once up to its first yield, then one step a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
			}
		}

		public void StopAllCoroutines()
		{
			Host.coroutines.RemoveAll(co => co.Key == this);
		}

		internal override void Begin()
		{
			Call("Start");
		}

		// Calls a method of the script by name, as the engine does; an exception is logged and the
		// frame goes on.
		internal void Call(string name, object value = null)
		{
			string key = GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				m = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				methods[key] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Host.LogException(e.InnerException);
			}
		}
	}

	/// <summary>
	/// The frame loop that Unity runs, driven by example/ and the tests: Load the scene's root
	/// objects, then one Frame() at a time.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();

		public static IList<GameObject> Roots
		{
			get { return roots.AsReadOnly(); }
		}

		// Loads a new scene: Awake on every object of it before any Start.
		public static void Load(params GameObject[] sceneRoots)
		{
			roots.Clear();
			coroutines.Clear();
			doomed.Clear();
			roots.AddRange(sceneRoots);
			foreach (GameObject g in sceneRoots)
			{
				Awake(g);
			}
		}

		internal static void Awake(GameObject g)
		{
			foreach (Component c in Live(g))
			{
				(c as MonoBehaviour)?.Call("Awake");
			}
		}

		// Start once before an object's first Update, Update on the live objects, then the
		// coroutine and animation steps; what was destroyed goes at the end.
		public static void Frame()
		{
			List<Component> live = new List<Component>();
			foreach (GameObject g in roots.ToArray())
			{
				live.AddRange(Live(g));
			}
			foreach (Component c in live)
			{
				if (!c.started)
				{
					c.started = true;
					c.Begin();
				}
			}
			foreach (Component c in live)
			{
				if (c && c.gameObject.activeInHierarchy)
				{
					(c as MonoBehaviour)?.Call("Update");
				}
			}
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co))
				{
					continue;
				}
				try
				{
					if (co.Key && co.Value.MoveNext())
					{
						continue;
					}
				}
				catch (Exception e)
				{
					LogException(e);
				}
				coroutines.Remove(co);
			}
			foreach (Component c in live)
			{
				if (c && c.gameObject.activeInHierarchy && c is Animator)
				{
					((Animator)c).Step();
				}
			}
			foreach (GameObject g in doomed)
			{
				if (g.transform.parent != null)
				{
					g.transform.parent.children.Remove(g.transform);
				}
				roots.Remove(g);
				g.MarkDestroyed();
			}
			doomed.Clear();
			Input.EndFrame();
		}

		static List<Component> Live(GameObject g)
		{
			List<Component> list = new List<Component>();
			if (g.activeSelf)
			{
				list.AddRange(g.components);
				foreach (Transform child in g.transform.children)
				{
					list.AddRange(Live(child.gameObject));
				}
			}
			return list;
		}

		internal static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.Name + ")");
		}
	}
}
