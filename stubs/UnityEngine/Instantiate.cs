// Stand-in for Unity's Instantiate: copies an object tree and its components' serialized fields, remapping references inside the tree to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			return Engine.Hold(() =>
			{
				GameObject copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				Transform t = copy.transform;
				if (parent != null) t.SetParent(parent, false);
				if (placed) { t.position = position; t.rotation = rotation; }
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map, 0);
				return (Object)map[original];
			});
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				if (c is Transform st)
				{
					Transform ct = copy.transform;
					ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
					map[st] = ct;
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// Assets (materials, ScriptableObjects...) are copied field by field without remapping.
		static Object CloneAsset(Object original)
		{
			if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
			Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(copy, f.GetValue(original));
			CopyFields(original, copy, original.GetType(), map, 0);
			copy.instanceId = Object.NextId();
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject) { Messages.CallIfDefined(copy, "Awake"); Messages.CallIfDefined(copy, "OnEnable"); }
			return copy;
		}

		static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			bool engineType = type.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in type.GetFields(Fields))
			{
				if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
				if (engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t) ;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly && t.IsValueType;
		}
		static bool Element(Type t)
		{
			Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
		}

		// Copies the serialized fields of from into to, for every class from type down to the engine's Component/Object.
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in SerializedFields(t))
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy, where Unity gives a null field of a
			// serializable class a new default instance.
			if (v == null || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			// The value's runtime type is copied here, whereas Unity serializes a plain class
			// field by its declared type and drops the fields of a derived class.
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			if (depth > 10) return null;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			// Dictionaries are copied entry by entry here, while Unity does not serialize
			// dictionaries, so in Unity the copy keeps the value its field initializer set.
			if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
				return copy;
			}
			if (!Serializable(t)) return t.IsValueType ? v : null;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			object result = t.IsValueType || t.GetConstructor(Fields, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			CopyFields(v, result, t, map, depth + 1);
			return result;
		}
	}
}
