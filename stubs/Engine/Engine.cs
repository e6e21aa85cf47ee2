// Stand-in for the game engine's runtime: the frame loop (fixed 1/60 s step), the life cycle of
// components, messages sent by name through reflection, coroutines, invokes, Instantiate, Destroy
// and scene loading. Nothing is drawn. The host registers one scene builder per build index and
// drives the frames; every error a script throws is printed as the engine's console would.
// As in the engine, coroutines and invokes go on while their component is disabled; making an
// object inactive stops its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame lasts exactly this long in game time, so Time.deltaTime is always 1/60 s
		/// times the time scale. Unity instead measures the real time each frame took.
		/// </summary>
		public const float FrameStep = 1f / 60f;

		internal static bool buildingPrefabs;
		private static int deferDepth;
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Component> pendingAwake = new List<Component>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		private static int? pendingScene;

		/// <summary>Where console lines go; every line is also kept in Lines.</summary>
		public static TextWriter Output = Console.Out;
		public static readonly List<string> Lines = new List<string>();
		public static int frameCount;

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		public static void Print(string line)
		{
			Lines.Add(line);
			Output.WriteLine(line);
		}

		/// <summary>Destroys everything, clears time, messages and scenes: a new start.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); pendingDestroy.Clear();
			coroutines.Clear(); invokes.Clear(); scenes.Clear(); Lines.Clear();
			pendingScene = null; deferDepth = 0; buildingPrefabs = false; frameCount = 0;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = FrameStep;
			Application.loadedLevel = -1;
			AudioListener.volume = 1;
			Random.Seed(seed);
		}

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

		/// <summary>Objects made inside this call are prefabs: out of the scene, copied by Instantiate.</summary>
		public static void MakePrefab(Action build)
		{
			buildingPrefabs = true;
			try { build(); }
			finally { buildingPrefabs = false; }
		}

		public static void LoadScene(int buildIndex)
		{
			pendingScene = buildIndex;
			DoSceneLoad();
		}

		internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

		/// <summary>A copy, so that callers may create or destroy objects while they go through it.</summary>
		public static List<GameObject> LiveObjects() { return new List<GameObject>(objects); }

		internal static void Register(GameObject go)
		{
			if (go.isPrefab) return;
			objects.Add(go);
		}

		// ---------------------------------------------------------------- life cycle

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (c is MonoBehaviour mb && !go.isPrefab) behaviours.Add(mb);
			if (go.isPrefab) return;
			if (deferDepth > 0) { pendingAwake.Add(c); return; }
			if (go.activeInHierarchy) Wake(c);
		}

		private static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.isDestroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				CallLifecycle(b, "Awake");
			}
			if (b.enabledFlag && !b.onEnableCalled && b.gameObject.activeInHierarchy && !b.isDestroyed)
			{
				b.onEnableCalled = true;
				CallLifecycle(b, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			if (go.isPrefab || deferDepth > 0) return;
			foreach (GameObject g in go.transform.SelfAndDescendants(false).ToList())
				foreach (Component c in g.components.ToList())
					if (g.activeInHierarchy) Wake(c);
		}

		internal static void Deactivating(GameObject go)
		{
			if (go.isPrefab) return;
			foreach (GameObject g in go.transform.SelfAndDescendants(false).ToList())
			{
				foreach (Component c in g.components.ToList())
					if (c is Behaviour b && b.onEnableCalled)
					{
						b.onEnableCalled = false;
						CallLifecycle(b, "OnDisable");
					}
				coroutines.RemoveAll(co => co.owner.gameObject == g);
			}
		}

		internal static void CallLifecycle(Behaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method, false);
			if (m == null || m.GetParameters().Length != 0) return;
			object result = Call(b, m, null);
			if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
		}

		private static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (Exception e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			// Only the first line of the stack trace is printed. Unity's console shows the whole
			// stack trace of the exception.
			string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Print(e.GetType().Name + ": " + e.Message + "\n  " + where);
		}

		private static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>The method of that name on the type or its bases, the one-parameter form first when a value comes with it.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			if (methodCache.TryGetValue((type, name, withValue), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			List<MethodInfo> candidates = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				candidates.AddRange(t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
			found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? candidates.FirstOrDefault();
			methodCache[(type, name, withValue)] = found;
			return found;
		}

		internal static object ConvertArg(object value, Type target)
		{
			if (value == null || target.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, target);
		}

		// ---------------------------------------------------------------- messages

		internal static void Send(GameObject go, string methodName, object value, bool hasValue)
		{
			if (!Deliver(go, methodName, value, hasValue))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls the method on every component of an active object, disabled ones included.</summary>
		internal static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				if (c.isDestroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, hasValue);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					try { args = new[] { hasValue ? ConvertArg(value, ps[0].ParameterType) : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }; }
					catch (Exception e) { LogException(e); continue; }
				}
				object result = Call(c, m, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			return received;
		}

		// ---------------------------------------------------------------- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			// Any yielded value other than WaitForSeconds only waits one frame here, including a
			// Coroutine returned by StartCoroutine. Unity waits for a yielded Coroutine to finish
			// before resuming.
			co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			co.resumeFrame = frameCount + 1;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && i.method == method);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && i.method == method);
		}

		// ---------------------------------------------------------------- frames

		public static void Step()
		{
			frameCount++;
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					CallLifecycle(mb, "Start");
				}
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Runs(mb) && mb.started) CallFrame(mb, false);

			foreach (InvokeEntry entry in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(entry)) continue;
				if (entry.owner.isDestroyed) { invokes.Remove(entry); continue; }
				if (entry.repeat > 0) entry.time += entry.repeat; else invokes.Remove(entry);
				if (!entry.owner.gameObject.activeInHierarchy) continue;
				MethodInfo m = FindMethod(entry.owner.GetType(), entry.method, false);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called."); continue; }
				Call(entry.owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
			}

			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner.isDestroyed) { coroutines.Remove(co); continue; }
				if (co.resumeFrame > frameCount || co.resumeAt > Time.time) continue;
				Advance(co);
			}

			foreach (MonoBehaviour mb in behaviours.ToList())
				if (Runs(mb) && mb.started) CallFrame(mb, true);

			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();

			if (pendingScene.HasValue) DoSceneLoad();
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return !mb.isDestroyed && mb.enabledFlag && mb.awoken && mb.gameObject.activeInHierarchy;
		}

		private static void CallFrame(MonoBehaviour mb, bool late)
		{
			if (!mb.callsResolved)
			{
				mb.callsResolved = true;
				// Only Update and LateUpdate are looked up, so this stub never calls FixedUpdate.
				// Unity calls FixedUpdate on its own fixed time step.
				MethodInfo u = FindMethod(mb.GetType(), "Update", false), l = FindMethod(mb.GetType(), "LateUpdate", false);
				if (u != null && u.GetParameters().Length == 0) mb.updateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, u);
				if (l != null && l.GetParameters().Length == 0) mb.lateUpdateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, l);
			}
			Action call = late ? mb.lateUpdateCall : mb.updateCall;
			if (call == null) return;
			try { call(); }
			catch (Exception e) { LogException(e); }
		}

		// ---------------------------------------------------------------- destroy and scenes

		internal static void MarkForDestroy(Object o)
		{
			if (o is null || o.isDestroyed || pendingDestroy.Contains(o)) return;
			pendingDestroy.Add(o);
		}

		private static void DestroyNow(Object o)
		{
			if (o is null || o.isDestroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy && !go.isPrefab) Deactivating(go);
				foreach (GameObject g in go.transform.SelfAndDescendants(true).ToList())
				{
					foreach (Component c in g.components.ToList())
					{
						if (c is Behaviour b && b.awoken && !go.isPrefab) CallLifecycle(b, "OnDestroy");
						c.isDestroyed = true;
						if (c is MonoBehaviour mb) behaviours.Remove(mb);
					}
					g.isDestroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; CallLifecycle(b, "OnDisable"); }
				if (c is Behaviour b2 && b2.awoken) CallLifecycle(b2, "OnDestroy");
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			}
			else o.isDestroyed = true;
			coroutines.RemoveAll(co => co.owner.isDestroyed);
			invokes.RemoveAll(i => i.owner.isDestroyed);
		}

		private static void DoSceneLoad()
		{
			int index = pendingScene.Value;
			pendingScene = null;
			if (!scenes.TryGetValue(index, out Action builder))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
				DestroyNow(root);
			Application.loadedLevel = index;
			Print("[engine] scene " + index + " loaded");
			BuildDeferred(builder);
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy) Deliver(go, "OnLevelWasLoaded", index, true);
		}

		/// <summary>Awake and OnEnable come once every object of the build exists, as for a scene file.</summary>
		public static void BuildDeferred(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth > 0) return;
			List<Component> waking = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (Component c in waking)
				if (!c.isDestroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			BuildDeferred(() =>
			{
				copy = CopyHierarchy(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			});
			return original is Component comp ? (Object)map[comp] : copy;
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool wasPrefabMode = buildingPrefabs;
			buildingPrefabs = false;
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			buildingPrefabs = wasPrefabMode;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { copy.transform.parent = parent; }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				made.Attach(copy);
				if (c is Behaviour b) ((Behaviour)made).enabledFlag = b.enabledFlag;
				copy.components.Add(made);
				map[c] = made;
				ComponentAdded(made);
			}
			foreach (Transform child in source.transform.children)
				if (!child.isDestroyed) CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Copies what the engine would serialize: public fields and [SerializeField] ones.</summary>
		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					// Lists, arrays of plain values and other references that are not an Object
					// are shared between the original and the clone. Only Object references and
					// arrays of Objects are remapped or copied. Unity's Instantiate serializes
					// serializable lists and arrays, so each clone gets its own copy.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		// ---------------------------------------------------------------- touches

		/// <summary>A tap: OnPress(true) then OnPress(false), only on an active object whose collider, if any, is on.</summary>
		public static bool Tap(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled) return false;
			Deliver(go, "OnPress", true, true);
			Deliver(go, "OnPress", false, true);
			return true;
		}

		public static List<GameObject> FindAll(string name)
		{
			return LiveObjects().Where(g => g.name == name && g.activeInHierarchy).ToList();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
