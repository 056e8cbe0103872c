// Stand-in for the Unity engine's Resources (the engine is not available here): loads plain-text prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>
		/// The root of the prefab Resources/&lt;path&gt;.prefab beside the program: a template outside the
		/// scene, read once and kept. A missing file logs an error and gives null.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject root;
			if (loaded.TryGetValue(path, out root)) return root;
			// Unity loads Resources assets that were packed into the build from any Resources
			// folder; this stub reads only a plain-text file in the Resources folder beside the
			// program, in the format PrefabReader describes.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file))
			{
				// Unity returns null for a missing resource without logging anything; this stub
				// also writes an error.
				Debug.LogError("Resources.Load: no prefab at " + file);
				return null;
			}
			// A file that cannot be parsed throws InvalidDataException naming the prefab file and
			// line, and nothing is cached for that path, so the next Load reads the file again.
			root = new PrefabReader("Resources/" + path + ".prefab").Read(File.ReadAllLines(file));
			loaded[path] = root;
			return root;
		}
	}

	/// <summary>
	/// Reads the plain prefab format: one object a line, two spaces of indent a depth, the name up to
	/// the first run of two spaces, then @inactive, @pos/@euler/@scale=(x,y,z) and components written
	/// Type or Type(member=value ...). References (paths from the holder's object) are set last.
	/// </summary>
	class PrefabReader
	{
		static Dictionary<string, Type> componentTypes;
		static readonly string[] XYZW = { "x", "y", "z", "w" }, RGBA = { "r", "g", "b", "a" };

		readonly string file;
		int line;
		readonly List<(int, Action)> links = new List<(int, Action)>();

		public PrefabReader(string file) { this.file = file; }

		Exception Error(string message) => new InvalidDataException($"{file}:{line}: {message}");

		public GameObject Read(string[] lines)
		{
			try
			{
				return Build(lines);
			}
			catch (Exception e) when (!(e is InvalidDataException))
			{
				throw Error(e.Message);
			}
		}

		GameObject Build(string[] lines)
		{
			List<GameObject> open = new List<GameObject>();
			GameObject root = null;
			for (line = 1; line <= lines.Length; line++)
			{
				string text = lines[line - 1].TrimEnd();
				string body = text.TrimStart(' ');
				if (body.Length == 0 || body.StartsWith("#")) continue;
				int indent = text.Length - body.Length;
				if (indent % 2 != 0 || indent / 2 > open.Count || indent == 0 && root != null) throw Error("bad indent (one root, two spaces a depth)");
				int depth = indent / 2, end = body.IndexOf("  ", StringComparison.Ordinal);
				GameObject go = GameObject.CreateTemplate(end < 0 ? body : body.Substring(0, end));
				if (depth == 0) root = go;
				else
				{
					// As in a Unity prefab the pose is local: without @pos/@euler/@scale a child sits on its parent.
					go.transform.parent = open[depth - 1].transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
					go.transform.localScale = Vector3.one;
				}
				open.RemoveRange(depth, open.Count - depth);
				open.Add(go);
				if (end >= 0) foreach (string item in Split(body.Substring(end), ' ')) Item(go, item);
			}
			if (root == null) throw Error("no object");
			foreach ((int at, Action link) in links)
			{
				line = at;
				link();
			}
			return root;
		}

		/// <summary>Splits at the separator (or whitespace for ' ') outside (), [] and "".</summary>
		List<string> Split(string s, char separator)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i <= s.Length; i++)
			{
				char c = i < s.Length ? s[i] : separator;
				if (c == '"') quoted = !quoted;
				else if (quoted) continue;
				else if (c == '(' || c == '[') depth++;
				else if (c == ')' || c == ']') depth--;
				else if (depth == 0 && (c == separator || separator == ' ' && c == '\t'))
				{
					string part = s.Substring(start, i - start).Trim();
					if (part.Length > 0) parts.Add(part);
					start = i + 1;
				}
			}
			if (quoted || depth != 0) throw Error("unbalanced brackets or quotes in " + s.Trim());
			return parts;
		}

		void Item(GameObject go, string item)
		{
			if (item == "@inactive")
			{
				go.SetActive(false);
				return;
			}
			int eq = item.IndexOf('='), open = item.IndexOf('(');
			if (item.StartsWith("@") && eq > 0)
			{
				Vector3 v = (Vector3)Convert(item.Substring(eq + 1), typeof(Vector3), go);
				switch (item.Substring(1, eq - 1))
				{
					case "pos": go.transform.localPosition = v; return;
					case "euler": go.transform.localEulerAngles = v; return;
					case "scale": go.transform.localScale = v; return;
				}
			}
			if (item.StartsWith("@")) throw Error("unknown item " + item);
			string name = open < 0 ? item : item.Substring(0, open);
			Type type = ComponentType(name) ?? throw Error("no component type " + name);
			Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			if (open < 0) return;
			if (!item.EndsWith(")")) throw Error("expected ) at the end of " + item);
			foreach (string member in Split(item.Substring(open + 1, item.Length - open - 2), ' '))
			{
				eq = member.IndexOf('=');
				if (eq <= 0) throw Error("expected member=value, not " + member);
				Set(component, member.Substring(0, eq), member.Substring(eq + 1));
			}
		}

		/// <summary>Sets an instance field (any access, base classes too) or a settable property.</summary>
		void Set(Component component, string name, string value)
		{
			const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = component.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, ALL);
				PropertyInfo property = field == null ? t.GetProperty(name, ALL) : null;
				if (field == null && (property == null || !property.CanWrite)) continue;
				Type type = field != null ? field.FieldType : property.PropertyType;
				Action set = () =>
				{
					object v = Convert(value, type, component.gameObject);
					if (field != null) field.SetValue(component, v);
					else property.SetValue(component, v);
				};
				// References are set only after every object in the file exists, so a path may
				// name an object written further down; each link keeps its line number for error
				// messages.
				if (IsReference(type) || IsReference(ElementType(type))) links.Add((line, set));
				else set();
				return;
			}
			throw Error($"{component.GetType().Name} has no member {name}");
		}

		static bool IsReference(Type t) => t != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t));
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
		static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

		object Convert(string text, Type type, GameObject holder)
		{
			Type element = ElementType(type);
			if (element != null)
			{
				if (!text.StartsWith("[") || !text.EndsWith("]")) throw Error($"expected [a,b,...] for {type.Name}, not {text}");
				List<string> parts = Split(text.Substring(1, text.Length - 2), ',');
				IList list = type.IsArray ? Array.CreateInstance(element, parts.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < parts.Count; i++)
				{
					object v = Convert(parts[i], element, holder);
					if (type.IsArray) list[i] = v;
					else list.Add(v);
				}
				return list;
			}
			string s = Unquote(text);
			if (IsReference(type))
			{
				Transform t = Find(holder.transform, s) ?? throw Error("no object at path " + s);
				if (type == typeof(GameObject)) return t.gameObject;
				return t.GetComponent(type) ?? throw Error($"{t.name} has no {type.Name}");
			}
			// An asset type that is neither GameObject nor Component is not loaded from anywhere;
			// a new empty instance is made and given the text as its name.
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = s;
				return asset;
			}
			if (type == typeof(string)) return s;
			if (type.IsEnum)
			{
				long bits = 0;
				foreach (string flag in s.Split('|')) bits |= System.Convert.ToInt64(Enum.Parse(type, flag.Trim()));
				return Enum.ToObject(type, bits);
			}
			if (type.IsPrimitive) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
			if (type.IsValueType && text.StartsWith("(") && text.EndsWith(")"))
			{
				string[] numbers = text.Substring(1, text.Length - 2).Split(',');
				float[] n = Array.ConvertAll(numbers, x => float.Parse(x.Trim(), CultureInfo.InvariantCulture));
				if (type == typeof(Quaternion)) return n.Length == 3 ? Quaternion.Euler(n[0], n[1], n[2]) : throw Error("a rotation is written as euler (x,y,z)");
				object v = Activator.CreateInstance(type);
				string[] names = type.GetField("x") != null ? XYZW : RGBA;
				for (int i = 0; i < n.Length; i++)
				{
					FieldInfo f = (i < names.Length ? type.GetField(names[i]) : null) ?? throw Error($"too many numbers for {type.Name}: {text}");
					f.SetValue(v, n[i]);
				}
				return v;
			}
			throw Error($"cannot read {text} as {type.Name}");
		}

		/// <summary>An object by path from 'from': '.', '..', 'A/B', '../A'; a leading '/' starts at the root.</summary>
		static Transform Find(Transform from, string path)
		{
			Transform t = from;
			if (path.StartsWith("/")) while (t.parent != null) t = t.parent;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0 || part == ".") continue;
				t = part == ".." ? t.parent : t.Find(part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>A component type by simple name in the loaded assemblies (looked up again on a miss).</summary>
		static Type ComponentType(string name)
		{
			Type type;
			if (componentTypes != null && componentTypes.TryGetValue(name, out type)) return type;
			componentTypes = new Dictionary<string, Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t != null && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) && !componentTypes.ContainsKey(t.Name)) componentTypes[t.Name] = t;
				}
			}
			return componentTypes.TryGetValue(name, out type) ? type : null;
		}
	}
}
