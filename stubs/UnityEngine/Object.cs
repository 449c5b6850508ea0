// Stand-in for the Unity engine (not Unity itself): plain, minimal, nothing drawn or heard. Objects and their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objName = "";

		public string name {
			get => this is Component c && c.go is not null ? c.go.objName : objName;
			set { if (this is Component c && c.go is not null) c.go.objName = value; else objName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add((obj, Time.t + t)); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject ?? (target as Component)?.go;
			// This marks the root of the hierarchy as kept even when the target is a child. Unity
			// only honors this call for root objects and warns otherwise.
			if (g) g.transform.root.go.keep = true;
		}
		public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
		public static Object FindObjectOfType(Type type, bool includeInactive = false) {
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (includeInactive ? !g.inScene : !g.live) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null) {
				var o = (Object)original.MemberwiseClone();
				o.id = ++nextId;
				o.objName += "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var gos = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, gos);
			root.objName = src.objName + "(Clone)";
			root.transform.lp = pos ?? src.transform.position;
			root.transform.lr = rot ?? src.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component c && c is not Transform) CopyFields(c, (Component)kv.Value, map);
			foreach (GameObject g in gos) {
				Engine.objects.Add(g);
				foreach (Component c in g.comps) if (c is MonoBehaviour m) Engine.scripts.Add(m);
			}
			if (root.live)
				foreach (GameObject g in gos)
					if (g.live) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) Engine.Activate(m);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<GameObject> gos) {
			var g = new GameObject(s.objName, s.transform is RectTransform, false);
			g.tag = s.tag;
			g.active = s.active;
			Transform st = s.transform, t = g.transform;
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			if (parent is not null) { t.par = parent; parent.kids.Add(t); }
			map[s] = g;
			map[st] = t;
			gos.Add(g);
			foreach (Component c in s.comps) {
				if (c is Transform) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = g;
				g.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform ch in st.kids) CopyTree(ch.go, t, map, gos);
			return g;
		}

		// Scripts: the fields Unity serializes (public or [SerializeField]); the stand-in's own types: all their state.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map) {
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a && a.Rank == 1) {
				var b = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			// Any other reference value, such as an instance of a [Serializable] class, is passed
			// over as the same instance, so the clone and the original share it. Unity gives the
			// clone its own copy of serialized nested class values.
			return v;
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool active = true, template, keep;
		/// <summary>
		/// This is a plain field, so any string is accepted as a tag here. Unity throws when a tag
		/// is set that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, true) { }
		internal GameObject(string name, bool rect, bool register) {
			objName = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.go = this;
			comps.Add(transform);
			if (register) Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy { get { for (Transform t = transform; t is not null; t = t.par) if (!t.go.active) return false; return true; } }
		internal bool inScene => !destroyed && !transform.root.go.template;
		internal bool live => inScene && activeInHierarchy;
		public void SetActive(bool value) {
			if (active == value) return;
			bool was = live;
			active = value;
			Engine.Refresh(this, was);
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.live) return g;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type.IsInstanceOfType(transform)) return transform;
				var r = new RectTransform { go = this, lp = transform.lp, lr = transform.lr, ls = transform.ls, par = transform.par, kids = transform.kids };
				if (r.par is not null) r.par.kids[r.par.kids.IndexOf(transform)] = r;
				foreach (Transform k in r.kids) k.par = r;
				transform.destroyed = true;
				comps[0] = transform = r;
				return r;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m) {
				Engine.scripts.Add(m);
				if (live && !Engine.loading) Engine.Activate(m);
			}
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			var l = new List<T>();
			foreach (Component c in comps) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			if (!includeInactive && !activeInHierarchy) return default;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform k in transform.kids) {
				c = k.go.GetComponentInChildren<T>(includeInactive);
				if (c != null) return c;
			}
			return default;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get => on;
			set { if (on == value) return; on = value; if (this is MonoBehaviour m) Engine.EnableChanged(m); }
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, enableSent;
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	// Positions ignore rotation (a 2D simplification): world = parent world + parent lossyScale * local, component-wise.
	public class Transform : Component {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position {
			get => par is null ? lp : par.position + Vector3.Scale(par.lossyScale, lp);
			set => lp = par is null ? value : Div(value - par.position, par.lossyScale);
		}
		public Quaternion rotation {
			get => par is null ? lr : par.rotation * lr;
			set => lr = par is null ? value : par.rotation.Inverse() * value;
		}
		public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void SetParent(Transform p, bool worldPositionStays) {
			for (Transform t = p; t is not null; t = t.par) if (ReferenceEquals(t, this)) return;
			bool was = go.live;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			par?.kids.Remove(this);
			par = p;
			p?.kids.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? ws : Div(ws, p.lossyScale); }
			Engine.Refresh(go, was);
		}
		public Transform root { get { Transform t = this; while (t.par is not null) t = t.par; return t; } }
		public int childCount => kids.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, not Unity's
		/// own exception.
		/// </summary>
		public Transform GetChild(int index) => kids[index];
	}

	public class RectTransform : Transform {
		/// <summary>
		/// This maps straight to local x and y, with no anchors or pivot. In Unity,
		/// anchoredPosition is the pivot's offset from the anchors' reference point, not the local
		/// position.
		/// </summary>
		public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
	}
}
