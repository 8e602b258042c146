// Stand-in for Unity's Object.Instantiate: a copy of the GameObject hierarchy made the way Unity's
// serializer does it. New components come from their parameterless constructors; then fields are copied:
// all of them for the engine's own classes (except [NonSerialized]), public and [SerializeField] ones of
// serializable types for the scripts. References to objects inside the hierarchy point to the copies;
// arrays, List<T> and [Serializable] classes are copied too; delegates are not copied.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (parent == null) parent = null;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject g = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
            if (g == null)
            {
                Object o = (Object)New(original.GetType());
                o.id = ++Object.lastId;
                map[original] = o;
                CopyFields(original, o, typeof(Object), map);
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Build(g, null, map, pairs);
            foreach (var kv in pairs)
            {
                CopyFields(kv.Key, kv.Value, typeof(Component), map);
                if (kv.Key is Behaviour b) ((Behaviour)kv.Value).on = b.on;
            }
            root.name = g.name + "(Clone)";
            Transform rt = root.tf, ot = g.tf;
            rt.Attach(parent);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (worldStays) { rt.position = ot.position; rt.rotation = ot.rotation; rt.localScale = parent == null ? ot.lossyScale : Vector3.Scale(ot.lossyScale, Inv(parent.lossyScale)); }
            if (!Engine.loading && root.activeInHierarchy) Engine.ActiveChanged(root, true);
            return (Object)map[original];
        }
        static Vector3 Inv(Vector3 v) { return new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z); }

        static GameObject Build(GameObject o, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var c = new GameObject(o.name, o.tf.GetType(), true) { tag = o.tag, layer = o.layer };
            c.selfActive = o.selfActive;
            map[o] = c; map[o.tf] = c.tf;
            pairs.Add(new KeyValuePair<Component, Component>(o.tf, c.tf));
            foreach (Component oc in o.comps)
            {
                if (oc == o.tf) continue;
                var nc = (Component)New(oc.GetType());
                Engine.Attach(nc, c);
                map[oc] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(oc, nc));
            }
            if (parent != null) c.tf.Attach(parent.tf);
            foreach (Transform ch in o.tf.children) Build(ch.go, c, map, pairs);
            return c;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Fields declared from the runtime type down to (not including) `stop` and the engine's base classes.
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(object) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Copied(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }
        static bool Copied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral || Listeners(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType, true);
        }
        // Delegates and collections of them (runtime listeners) stay as the new object made them.
        static bool Listeners(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Listeners(t.GetElementType());
            if (t.IsGenericType) foreach (Type a in t.GetGenericArguments()) if (Listeners(a)) return true;
            return false;
        }
        // The field types Unity serializes in scripts.
        static bool Serializable(Type t, bool outer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return outer && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return outer && Serializable(t.GetGenericArguments()[0], false);
            if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == engine && t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            // Structs are kept as they are, so references inside a [Serializable] struct still
            // point to the original objects, unlike Unity, which remaps them to the copies.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            // A [Serializable] class instance reached by two fields stays shared in the copy, and
            // null stays null; Unity's serializer gives each field its own instance and writes a
            // new one for null.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            if (v is Delegate) return null;
            Type t = v.GetType();
            if (v is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in (IList)v) n.Add(Copy(e, map));
                return n;
            }
            if ((t.Attributes & TypeAttributes.Serializable) == 0 || t.Assembly == typeof(object).Assembly) return v;
            object c = New(t);
            map[v] = c;
            CopyFields(v, c, typeof(object), map);
            return c;
        }
    }
}
