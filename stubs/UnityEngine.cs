// Stand-in for the Unity engine: only the members that the game's scripts call, and a small player
// loop (Player) in place of the Unity player. Nothing is rendered: drawing and the calls that leave
// the game write lines to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static T FindObjectOfType<T>() where T : Object {
			return Player.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		public string tag;
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// The name also becomes the tag, unlike Unity, where a new GameObject starts Untagged;
		/// Camera.main here finds MainCamera only through this.
		/// </summary>
		public GameObject( string tag ){
			this.tag = name = tag;
			Player.scene.Add(this);
		}

		/// <summary>
		/// Gives null for any tag no object carries; Unity throws instead when the tag is not
		/// defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag( string tag ){
			return Player.scene.Find(o => o.tag == tag);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		// Awake is left to the player loop, so the scene can fill the fields first.
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A component without the method is skipped silently, unlike Unity, whose SendMessage by
		/// default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage( string method_name ){
			foreach( Component component in components.ToArray() ){
				Player.call(component, method_name);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public void SendMessage( string method_name ){
			gameObject.SendMessage(method_name);
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject camera_obj = GameObject.FindGameObjectWithTag("MainCamera");
				return camera_obj == null ? null : camera_obj.GetComponent<Camera>();
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool is_started;

		public void Invoke( string method_name, float seconds ){
			Player.invokes.Add(Tuple.Create(Player.time + seconds, this, method_name));
		}

		/// <summary>
		/// Runs the whole routine at once, ignoring what it yields, and returns null; Unity resumes
		/// a coroutine frame by frame and returns a Coroutine.
		/// </summary>
		public object StartCoroutine( IEnumerator routine ){
			while( routine.MoveNext() ){
			}
			return null;
		}
	}

	// The player loop: not Unity's API, but what the Unity player does each frame.
	public static class Player {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
		public static float time;
		public static bool is_quit;

		public static void Clear(){
			scene.Clear();
			invokes.Clear();
			time = 0;
			is_quit = false;
		}

		public static void Frame( float seconds = 0, KeyCode key = KeyCode.None, Vector2? click = null ){
			List<MonoBehaviour> behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			List<MonoBehaviour> fresh = behaviours.Where(b => !b.is_started).ToList();
			foreach( MonoBehaviour behaviour in fresh ){
				behaviour.is_started = true;
				call(behaviour, "Awake");
			}
			foreach( MonoBehaviour behaviour in fresh ){
				call(behaviour, "Start");
			}
			time += seconds;
			foreach( var due in invokes.Where(i => i.Item1 <= time).ToList() ){
				invokes.Remove(due);
				call(due.Item2, due.Item3);
			}
			Input.key_up = key;
			foreach( MonoBehaviour behaviour in behaviours ){
				call(behaviour, "Update");
			}
			Input.key_up = KeyCode.None;
			GUI.click = click;
			foreach( MonoBehaviour behaviour in behaviours ){
				GUI.matrix = Matrix4x4.identity;
				call(behaviour, "OnGUI");
			}
			GUI.click = null;
		}

		// Calls the no-argument method of that name, public or private, where the object has one.
		internal static void call( object target, string method_name ){
			MethodInfo method = target.GetType().GetMethod(method_name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if( method != null ){
				method.Invoke(target, null);
			}
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode key_up;

		public static bool GetKeyUp( KeyCode key ){
			return key != KeyCode.None && key == key_up;
		}
	}

	public static class Screen {
		public static int width = 1280, height = 800;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static void OpenURL( string url ){
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit(){
			Console.WriteLine("Quit");
			Player.is_quit = true;
		}

		public static void LoadLevel( string name ){
			Console.WriteLine("LoadLevel " + name);
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, as key=value lines.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> all {
			get {
				if( prefs == null ){
					prefs = new Dictionary<string, string>();
					foreach( string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0] ){
						int at = line.IndexOf('=');
						if( at > 0 ){
							prefs[line.Substring(0, at)] = line.Substring(at + 1);
						}
					}
				}
				return prefs;
			}
		}

		static void set( string key, string value ){
			all[key] = value;
			File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
		}

		public static bool HasKey( string key ){
			return all.ContainsKey(key);
		}

		public static string GetString( string key ){
			string value;
			return all.TryGetValue(key, out value) ? value : "";
		}

		public static int GetInt( string key ){
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetString( string key, string value ){
			set(key, value);
		}

		public static void SetInt( string key, int value ){
			set(key, value.ToString());
		}

		public static void DeleteAll(){
			all.Clear();
			File.Delete(file);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height ){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2( float x, float y ){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3();

		public Vector3( float x, float y, float z ){
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion();
	}

	// Only the scale is kept: the menu neither moves nor turns its GUI.
	public struct Matrix4x4 {
		public float m00, m11;
		public static Matrix4x4 identity = TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		public static Matrix4x4 TRS( Vector3 position, Quaternion rotation, Vector3 scale ){
			return new Matrix4x4 { m00 = scale.x, m11 = scale.y };
		}
	}

	public class Texture2D : Object {
	}

	public class GUIStyleState {
	}

	public class GUIStyle {
		public string name;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	public class HideInInspector : Attribute {
	}

	// Each control writes a line with its rect in screen pixels; a button takes the frame's click.
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		internal static Vector2? click;

		// Writes the control's line and returns its rect in screen pixels.
		static Rect write( string control, string name, Rect position ){
			Rect r = new Rect(position.x * matrix.m00, position.y * matrix.m11, position.width * matrix.m00, position.height * matrix.m11);
			Console.WriteLine(control + " " + name + " (" + string.Join(",", new[] { r.x, r.y, r.width, r.height }.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")");
			return r;
		}

		public static void DrawTexture( Rect position, Texture2D image ){
			write("texture", image.name, position);
		}

		public static void Label( Rect position, string text, GUIStyle style ){
			write("label", text, position);
		}

		public static bool Button( Rect position, string text, GUIStyle style ){
			Rect r = write("button", style.name, position);
			if( click == null || click.Value.x < r.x || click.Value.y < r.y || click.Value.x >= r.x + r.width || click.Value.y >= r.y + r.height ){
				return false;
			}
			click = null;
			return true;
		}
	}
}
