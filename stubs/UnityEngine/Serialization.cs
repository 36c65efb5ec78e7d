// Stand-in for the Unity engine: Unity's serialization rules, used to fill a scene's fields (there are no
// scene files) and to copy objects in Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Type = System.Type;

namespace UnityEngine
{
    static class Serialized
    {
        /// <summary>The fields Unity would serialize: public or [SerializeField], of a serializable type.</summary>
        internal static IEnumerable<FieldInfo> Fields(System.Type type)
        {
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        internal static System.Type ElementType(System.Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializable(System.Type type)
        {
            System.Type element = ElementType(type);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsGenericType) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    /// <summary>Fills a built scene the way its scene file would have.</summary>
    static class SceneBuilder
    {
        internal static void Fill(Component component, SceneEntry entry, int depth)
        {
            if (depth > 8) return;
            foreach (FieldInfo f in Serialized.Fields(component.GetType()))
            {
                System.Type element = Serialized.ElementType(f.FieldType);
                if (typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    if (!(f.GetValue(component) as Object)) f.SetValue(component, Make(f.FieldType, f.Name, component.gameObject, entry, depth));
                }
                else if (element != null && (typeof(Object).IsAssignableFrom(element) || !element.IsPrimitive && element != typeof(string)))
                {
                    IList list = (IList)f.GetValue(component);
                    int count;
                    entry.Counts.TryGetValue(f.Name, out count);
                    if (list == null || (list.Count == 0 && count > 0))
                    {
                        list = f.FieldType.IsArray ? (IList)Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < count; i++)
                        {
                            object item = Make(element, f.Name + "_" + i, component.gameObject, entry, depth);
                            if (f.FieldType.IsArray) list[i] = item; else list.Add(item);
                        }
                        f.SetValue(component, list);
                    }
                }
                else if (element != null && f.GetValue(component) == null)
                {
                    f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                }
            }
        }

        static object Make(System.Type type, string name, GameObject parent, SceneEntry entry, int depth)
        {
            System.Type prefab;
            if (entry.Prefabs.TryGetValue(name, out prefab))
            {
                StandIn.s_buildingAsset++;
                try
                {
                    GameObject asset = new GameObject(name);
                    Component main = asset.AddComponent(prefab);
                    Fill(main, entry, depth + 1);
                    return type == typeof(GameObject) ? (object)asset : asset.GetComponent(type);
                }
                finally
                {
                    StandIn.s_buildingAsset--;
                }
            }
            System.Type derived;
            if (entry.Types.TryGetValue(name, out derived)) type = derived;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(parent.transform, false);
                Vector3 position;
                if (entry.Positions.TryGetValue(name, out position)) child.transform.localPosition = position;
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Transform)) return child.transform;
                Component c = child.AddComponent(type);
                Type[] more;
                if (entry.Components.TryGetValue(name, out more)) foreach (Type t in more) child.AddComponent(t);
                string text;
                if (c is TextMesh && entry.Texts.TryGetValue(name, out text)) ((TextMesh)c).text = text;
                Fill(c, entry, depth + 1);
                return c;
            }
            // A texture field gets a blank 0 by 0 Texture2D, and a TextAsset field gets an empty
            // text further down, where a Unity scene would hold the imported asset.
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(0, 0);
            if (type == typeof(Material)) return new Material(Shader.Find("Standard"));
            if (type == typeof(Shader)) return Shader.Find("Standard");
            Vector3 vector;
            if (type == typeof(Vector3) && entry.Positions.TryGetValue(name, out vector)) return vector;
            if (type == typeof(TextAsset)) return new TextAsset(string.Empty);
            // Anything else: a blank asset, or an entry of a plain serialized class.
            return Activator.CreateInstance(type, true);
        }
    }

    /// <summary>Instantiate: copies a GameObject with its children and components.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            // Only a GameObject or a Component can be copied here, because any other Object, such
            // as a Material, fails this cast; Unity's Instantiate copies those as well.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            StandIn.s_suspendAwake++;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    Component from = pair.Key as Component;
                    if (from == null) continue;
                    Component to = (Component)pair.Value;
                    to.CopyFrom(from);
                    foreach (FieldInfo f in Serialized.Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            finally
            {
                StandIn.s_suspendAwake--;
            }
            StandIn.AwakeHierarchy(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components.Skip(1)) map[c] = copy.AddRaw(c.GetType());
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            System.Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            IList list = value as IList;
            if (list != null)
            {
                IList result = type.IsArray ? (IList)Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    object item = CopyValue(list[i], map);
                    if (type.IsArray) result[i] = item; else result.Add(item);
                }
                return result;
            }
            object instance = type.IsValueType ? value : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Serialized.Fields(type)) f.SetValue(instance, CopyValue(f.GetValue(value), map));
            return instance;
        }
    }
}
