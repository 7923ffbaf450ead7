// Stand-in for Unity's Instantiate: the clone's components are new instances (field initialisers
// run) that get copies of the original's serialized fields only: public or [SerializeField], with
// [Serializable] classes, arrays and lists copied deeply. A reference to an object inside the
// cloned hierarchy points at its clone; any other reference stays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? place)
            where T : Object
        {
            var source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var map = new Dictionary<Object, Object>();
            var building = Engine.Building;
            Engine.Building = true;
            GameObject clone;
            try
            {
                clone = CloneObject(source, parent, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
                }

                if (place.HasValue)
                {
                    clone.transform.position = place.Value.position;
                    clone.transform.rotation = place.Value.rotation;
                }
            }
            finally
            {
                Engine.Building = building;
            }

            if (!building) Engine.Awaken(clone.Subtree(false));
            return (T) map[original];
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Skip(1))
            {
                var copy = (Component) Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
            }

            clone.transform.SetParent(parent, false);
            foreach (var child in source.transform.children) CloneObject(child.gameObject, clone.transform, map);
            return clone;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field)) field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly &&
                   !field.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(field.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            // Here every value type counts as serializable. Unity serializes only primitives,
            // enums, its built-in structs and structs marked [Serializable].
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) &&
                   type.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var clone) ? clone : obj;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType &&
                                     value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var listCopy = (IList) Activator.CreateInstance(value.GetType());
                    foreach (var item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }

            if (value.GetType().IsValueType) return value;
            // This stub copies an object as its runtime type and leaves a null one as null.
            // Unity's serializer writes such a field by its declared type and gives a null field
            // of a [Serializable] class a new instance.
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
