// Stand-in for the Unity engine's copying of objects by Instantiate (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Deep copy of an object tree: names, local poses, active flags, components and their instance
	/// fields; references to objects inside the copied tree point at the copies, arrays and lists are
	/// new containers. The copy is built outside the scene and then put in, so Awake sees the fields.
	/// </summary>
	internal static class Cloner
	{
		/// <summary>The engine's own bookkeeping, not copied.</summary>
		static readonly Type[] ENGINE = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static Object Clone(Object original)
		{
			Transform t = Source(original).transform;
			return Clone(original, t.position, t.rotation);
		}

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = Source(original);
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (KeyValuePair<object, object> pair in copies)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, copies);
			}
			copy.AttachToScene();
			return (Object)copies[original];
		}

		static GameObject Source(Object original)
		{
			if (original == null) throw new ArgumentException("The object to instantiate is null.");
			return original as GameObject ?? (original as Component)?.gameObject ?? throw new ArgumentException("Instantiate copies game objects and components only.");
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> copies)
		{
			GameObject go = GameObject.CreateTemplate(source.name);
			copies[source] = go;
			copies[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPosition = source.transform.localPosition;
				go.transform.localRotation = source.transform.localRotation;
				go.transform.localScale = source.transform.localScale;
			}
			go.SetActive(source.activeSelf);
			foreach (Component c in source.GetComponents<Component>())
			{
				if (!(c is Transform)) copies[c] = go.AddComponent(c.GetType());
			}
			for (int i = 0; i < source.transform.childCount; i++) Copy(source.transform.GetChild(i).gameObject, go.transform, copies);
			return go;
		}

		/// <summary>Every instance field of the component's own classes; delegates stay unset, as Unity keeps no listeners.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> copies)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); Array.IndexOf(ENGINE, t) < 0; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), copies));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value is Object && copies.TryGetValue(value, out copy)) return copy;
			if (value is Array array)
			{
				Array result = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), copies), i);
				}
				return result;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) result.Add(Remap(item, copies));
				return result;
			}
			return value;
		}
	}
}
