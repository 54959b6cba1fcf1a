// Stand-in for Unity: the members that the scripts call and the host's part (Host, SendMessage); no physics,
// rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum ForceMode { VelocityChange }
public enum PrimitiveType { Cube }

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);

	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator * (float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);

	public static float Distance (Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

	public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	private static Quaternion AngleAxis (float angle, float x, float y, float z) {
		float s = (float)Math.Sin(angle * Math.PI / 360);
		return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(angle * Math.PI / 360));
	}

	// Unity's order: about z, then x, then y.
	public static Quaternion Euler (float x, float y, float z) {
		return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
	}

	public static Quaternion Inverse (Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}

	public Vector3 eulerAngles {
		get {
			return new Vector3(Degrees(Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))))),
				Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		}
	}

	private static float Degrees (double radians) {
		float angle = (float)(radians * 180 / Math.PI);
		return angle < 0 ? angle + 360 : angle;
	}

	// Faces forward with no roll: the up that the scripts give stands upright.
	public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
		return Euler(Degrees(Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z))), Degrees(Math.Atan2(forward.x, forward.z)), 0);
	}
}

public static class Random {
	public static int Range (int min, int max) => new System.Random().Next(min, max);
}

public static class Time {
	/// <summary>
	/// Every frame lasts a fixed 0.02 s here, unlike Unity, where deltaTime follows the real frame
	/// time; tests count frames as 0.02 s each.
	/// </summary>
	public static float deltaTime => 0.02f;
	public static float time { get; internal set; }
}

public static class Debug {
	public static void Log (object message) => Console.WriteLine(message);
}

public class Object {
	internal bool destroyed;

	public virtual string name { get; set; }

	public static implicit operator bool (Object obj) => obj != null && !obj.destroyed;

	// Copies a GameObject with its components and children; references inside it point into the copy.
	public static Object Instantiate (Object original) {
		Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
		GameObject copy = ((GameObject)original).Copy(null, copies);
		copy.name += "(Clone)";
		foreach(Object component in copies.Values){
			foreach(FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)){
				if(field.GetValue(component) is Object value && copies.ContainsKey(value)) field.SetValue(component, copies[value]);
			}
		}
		return copy;
	}

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject copy = (GameObject)Instantiate(original);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	/// <summary>
	/// Destroys at once, unlike Unity, which waits until the end of the frame: the object leaves
	/// Find and Host.Step immediately, and its components test false at once.
	/// </summary>
	public static void Destroy (Object obj) {
		obj.destroyed = true;
		if(obj is Component component){
			component.gameObject.components.Remove(component);
			return;
		}
		GameObject gameObject = (GameObject)obj;
		Host.OBJECTS.Remove(gameObject);
		foreach(Component each in gameObject.components) each.destroyed = true;
		gameObject.transform.parent = null;
		foreach(Transform child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();

	public Transform transform { get; private set; }
	public bool activeSelf { get; private set; }
	public Rigidbody rigidbody => GetComponent<Rigidbody>();

	public GameObject (string name) {
		this.name = name;
		activeSelf = true;
		transform = AddComponent<Transform>();
		Host.OBJECTS.Add(this);
	}

	internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	/// <summary>
	/// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
	/// scripts.
	/// </summary>
	public void SetActive (bool value) => activeSelf = value;

	public T AddComponent<T> () where T : Component, new() => (T)Add(new T());

	private Component Add (Component component) {
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public T GetComponent<T> () where T : Component {
		foreach(Component component in components){
			if(component is T) return (T)component;
		}
		return null;
	}

	/// <summary>
	/// Searches inactive objects too, unlike Unity's default, which returns only components on
	/// active objects; RouteTests reaches the WaypointCircuit of an inactive route this way.
	/// </summary>
	public T GetComponentInChildren<T> () where T : Component {
		T found = GetComponent<T>();
		foreach(Transform child in transform.children) found = found ?? child.gameObject.GetComponentInChildren<T>();
		return found;
	}

	// Finds an active object by name, or by a path of names down to it.
	public static GameObject Find (string path) {
		foreach(GameObject obj in Host.OBJECTS){
			string name = obj.name;
			for(Transform t = obj.transform.parent; t != null; t = t.parent) name = t.name + "/" + name;
			if(obj.activeInHierarchy && (name == path || name.EndsWith("/" + path))) return obj;
		}
		return null;
	}

	/// <summary>
	/// Makes an empty object named Cube, unlike Unity, which also adds a mesh, a renderer and a
	/// collider.
	/// </summary>
	public static GameObject CreatePrimitive (PrimitiveType type) => new GameObject(type.ToString());

	// Delivers a physics message such as OnTriggerEnter to the object's scripts.
	public void SendMessage (string methodName, object value) {
		// A script that lacks the method is skipped silently, unlike Unity, whose default
		// SendMessage logs an error when no script has it.
		foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) Host.Call(script, methodName, new object[] { value });
	}

	internal GameObject Copy (Transform parent, Dictionary<Object, Object> copies) {
		GameObject copy = new GameObject(name);
		copy.activeSelf = activeSelf;
		copy.transform.parent = parent;
		copy.transform.localPosition = transform.localPosition;
		copy.transform.localRotation = transform.localRotation;
		copies[this] = copy;
		copies[transform] = copy.transform;
		foreach(Component component in components){
			if(component != transform) copies[component] = copy.Add(component.Copy());
		}
		foreach(Transform child in transform.children) child.gameObject.Copy(copy.transform, copies);
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.rigidbody;

	public override string name {
		get { return gameObject.name; }
		set { gameObject.name = value; }
	}

	public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();

	internal Component Copy () => (Component)MemberwiseClone();
}

public class Transform : Component {
	internal List<Transform> children = new List<Transform>();

	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;

	// Setting the parent keeps the world position and rotation.
	public Transform parent {
		get;
		set {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if(field != null) field.children.Remove(this);
			field = value;
			if(value != null) value.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
		}
	}

	public Vector3 position {
		get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
		set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
	}

	public Quaternion rotation {
		get { return parent == null ? localRotation : parent.rotation * localRotation; }
		set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
	}

	public Vector3 eulerAngles => rotation.eulerAngles;

	public Vector3 localEulerAngles {
		get { return localRotation.eulerAngles; }
		set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
	}

	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 up => rotation * Vector3.up;

	public void Rotate (float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

	public void LookAt (Transform target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target.position - position, worldUp);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	public void StartCoroutine (IEnumerator routine) => Host.Resume(this, routine);
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public Vector3 angularVelocity;

	public bool isKinematic {
		get;
		set {
			field = value;
			if(value) velocity = angularVelocity = Vector3.zero;
		}
	}

	public void AddForce (Vector3 force, ForceMode mode) => velocity = velocity + force;
	public void AddTorque (Vector3 torque, ForceMode mode) => angularVelocity = angularVelocity + torque;
}

public class Collider : Component {
	public bool isTrigger;
}

public class BoxCollider : Collider { }

public class Renderer : Component {
	public bool enabled = true;
}

public class LineRenderer : Renderer {
	public void SetPosition (int index, Vector3 position) { }
}

public class Camera : Behaviour { }

public class AudioSource : Behaviour {
	public bool isPlaying { get; private set; }

	/// <summary>
	/// isPlaying stays true for good here, unlike Unity, where it turns false when the clip ends.
	/// </summary>
	public void Play () => isPlaying = true;
}

public struct ContactPoint {
	public Vector3 point;
}

public class Collision {
	public GameObject gameObject;
	public ContactPoint[] contacts;
}

public class WaitForSeconds {
	internal float seconds;

	public WaitForSeconds (float seconds) => this.seconds = seconds;
}

// NewScene starts an empty scene; each frame of Step calls Start once, then FixedUpdate and Update, on each
// enabled script of an active object, then resumes the coroutines whose wait has passed.
public static class Host {
	internal static List<GameObject> OBJECTS = new List<GameObject>();
	private static List<(MonoBehaviour owner, IEnumerator body, float wake)> ROUTINES = new();
	private static HashSet<MonoBehaviour> STARTED = new HashSet<MonoBehaviour>();

	public static void NewScene () {
		foreach(GameObject obj in OBJECTS.ToArray()) Object.Destroy(obj);
		ROUTINES.Clear();
		STARTED.Clear();
		Time.time = 0;
	}

	public static void Step (int frames) {
		for(int i = 0; i < frames; i++){
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = OBJECTS.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).Where(script => script.enabled).ToList();
			foreach(MonoBehaviour script in scripts) if(STARTED.Add(script)) Call(script, "Start", null);
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times on its own fixed timestep.
			foreach(MonoBehaviour script in scripts) if(script) Call(script, "FixedUpdate", null);
			foreach(MonoBehaviour script in scripts) if(script) Call(script, "Update", null);
			foreach(var routine in ROUTINES.ToArray()){
				if(routine.wake > Time.time) continue;
				ROUTINES.Remove(routine);
				if(routine.owner) Resume(routine.owner, routine.body);
			}
		}
	}

	internal static void Resume (MonoBehaviour owner, IEnumerator body) {
		if(!body.MoveNext()) return;
		ROUTINES.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	internal static void Call (MonoBehaviour script, string methodName, object[] args) {
		MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(method != null) method.Invoke(script, args);
	}
}
