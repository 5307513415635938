// Stand-in for what Unity's loader restores from a saved scene or prefab: every serialized reference
// field left empty gets a blank object named after the field (a child GameObject holding that
// component, a blank Sprite/AudioClip/Font), arrays of blank elements, [Serializable] classes filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class SceneLoader
    {
        /// <summary>Length of a blank serialized array.</summary>
        public static int ArrayLength = 10;
        /// <summary>Called for each blank component, so the player can add the engine parts it needs.</summary>
        public static Action<Component> onBlank;

        public static void Restore(Component target) => Restore(target, target.gameObject, new List<Type> { target.GetType() });

        internal static void Restore(object target, GameObject owner, List<Type> path)
        {
            foreach (var f in Engine.SerializedFields(target.GetType()))
            {
                if (target is Component && typeof(Component).Assembly == f.DeclaringType.Assembly) continue;
                var value = f.GetValue(target);
                var type = f.FieldType;
                if (type.IsArray)
                {
                    var element = type.GetElementType();
                    var array = (Array)value;
                    if (array == null || array.Length == 0) array = Array.CreateInstance(element, ArrayLength);
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(array.GetValue(i) ?? Blank(element, f.Name, owner, path), i);
                    f.SetValue(target, array);
                }
                else if (type.IsGenericType)
                {
                    if (value == null) f.SetValue(target, Activator.CreateInstance(type));
                    foreach (var item in ((IList)f.GetValue(target)).Cast<object>().ToList())
                        if (item != null && !(item is Object) && !item.GetType().IsValueType) Restore(item, Holder(item.GetType(), f.Name, owner), path);
                }
                else if (value == null || (value is Object o && !o))
                    f.SetValue(target, Blank(type, f.Name, owner, path));
                else if (!(value is Object) && !type.IsValueType && type != typeof(string))
                    Restore(value, Holder(type, f.Name, owner), path);
            }
        }

        private static object Blank(Type type, string name, GameObject owner, List<Type> path)
        {
            if (type == typeof(string) || type.IsValueType) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (path.Contains(type) || path.Count > 8 || type.IsAbstract) return null;
                var go = new GameObject(name);
                if (owner != null) go.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                var c = go.AddComponent(type);
                onBlank?.Invoke(c);
                if (!(c is Transform)) Restore(c, go, new List<Type>(path) { type });
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var plain = Activator.CreateInstance(type, true);
            Restore(plain, Holder(type, name, owner), path);
            return plain;
        }

        /// <summary>A [Serializable] class holding references gets a child object of its own for them.</summary>
        private static GameObject Holder(Type type, string name, GameObject owner)
        {
            bool holdsObjects = Engine.SerializedFields(type).Any(f =>
                typeof(Object).IsAssignableFrom(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType));
            if (owner == null || !holdsObjects) return owner;
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
