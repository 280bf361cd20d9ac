// Stand-in for the Unity engine's Instantiate: a deep clone of an object, its children and every
// component, with public and [SerializeField] fields copied and references inside the tree pointed
// at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            return clone;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            bool wasBuilding = Engine.building;
            Engine.building = true;
            var go = new GameObject(source.name) { tag = source.tag, activeSelfFlag = source.activeSelfFlag };
            Engine.building = wasBuilding;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.position = ft.position;
                tt.localScale = ft.localScale;
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out Object mapped):
                    return mapped;
                // All listeners are copied and retargeted here, unlike Unity, whose Instantiate
                // drops listeners added with AddListener at run time.
                case UnityEvent e:
                    var copy = new UnityEvent();
                    foreach (UnityAction call in e.listeners)
                        copy.listeners.Add(call.Target is Object t && map.TryGetValue(t, out Object target)
                            ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method) : call);
                    return copy;
                // Only generic lists get a fresh copy. An array field is returned as it is, so the
                // clone shares the source's array, unlike Unity, which gives the clone its own
                // copy.
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
