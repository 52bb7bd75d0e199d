// Builds the objects that Unity would load from the game's scene, prefab and asset files, in code: the serialized
// values each job needs, blank placeholders for art and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Host
{
    public static class Build
    {
        /// <summary>
        /// DeclaredOnly asks each type in the chain on its own, so private fields of base types are
        /// found, and a field redeclared lower down wins over the base one.
        /// </summary>
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static Transform _assets;

        // Prefabs live under an inactive holder that outlives scenes, so they never wake, as assets don't.
        public static Transform Assets
        {
            get
            {
                // Unity's equality is used here, so a holder destroyed by other code counts as
                // missing and a new one is made.
                if (_assets != null) return _assets;
                var holder = new GameObject("Assets");
                holder.SetActive(false);
                Object.DontDestroyOnLoad(holder);
                return _assets = holder.transform;
            }
        }

        public static GameObject Go(string name, Transform parent = null, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Ui(string name, Transform parent) => Go(name, parent, true);

        public static GameObject Prefab(string name, bool ui = false) => Go(name, Assets, ui);

        /// <summary>
        /// Returns the component already there instead of adding a second one. The second check
        /// uses Unity's equality, so a destroyed component is replaced by a new one.
        /// </summary>
        public static T Add<T>(this GameObject go) where T : Component => go.GetComponent<T>() is T component && component != null ? component : go.AddComponent<T>();

        // Adds a component and fills its serialized fields as a scene file would (see Wire).
        public static T Wired<T>(this GameObject go) where T : Component => Wire(go.Add<T>());

        public static GameObject At(this GameObject go, Vector3 position)
        {
            go.transform.position = position;
            return go;
        }

        public static T Asset<T>(string name = null) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name ?? typeof(T).Name;
            return asset;
        }

        // Sets a serialized field (private ones too, walking base types), as Unity's inspector would.
        public static T Set<T>(this T target, string field, object value)
        {
            // The target is boxed once and set on the box, so a struct target is changed too;
            // callers must use the returned value, since their own struct copy stays untouched.
            object boxed = target;
            FindField(boxed.GetType(), field).SetValue(boxed, value);
            return (T)boxed;
        }

        public static object Get(this object target, string field) => FindField(target.GetType(), field).GetValue(target);

        public static T New<T>(params object[] fieldsAndValues)
        {
            // The true argument allows non-public constructors. Fill runs first so the given pairs
            // overwrite defaults. Pairs are name, value, name, value; an odd count throws when the
            // last value is read.
            object boxed = Activator.CreateInstance(typeof(T), true);
            Fill(boxed);
            for (var i = 0; i < fieldsAndValues.Length; i += 2)
                FindField(typeof(T), (string)fieldsAndValues[i]).SetValue(boxed, fieldsAndValues[i + 1]);
            return (T)boxed;
        }

        // An EnumedArray holding a value for each member of the enum.
        public static EnumedArray<TValue, TEnum> Enumed<TValue, TEnum>(Func<TEnum, TValue> value) where TEnum : struct, Enum
        {
            var array = New<EnumedArray<TValue, TEnum>>();
            foreach (TEnum member in Enum.GetValues(typeof(TEnum)))
                array.SetValue(member, value(member));
            return array;
        }

        public static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Fields);
                if (f != null) return f;
            }

            // A misspelled field name throws here instead of being skipped.
            throw new MissingFieldException(type.Name, name);
        }

        public static Sprite BlankSprite(string name = "blank")
        {
            // One pixel with its pivot at the bottom-left corner.
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// One second long: 44100 samples at 44100 Hz, one channel, not streamed.
        /// </summary>
        public static AudioClip BlankClip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

        public static Button Button(string name, Transform parent, UnityAction onClick)
        {
            var go = Ui(name, parent);
            go.Add<Image>();
            var button = go.Add<Button>();
            button.onClick.AddPersistentListener(onClick);
            return button;
        }

        public static TextMeshProUGUI Text(string name, Transform parent) => Ui(name, parent).Add<TextMeshProUGUI>();

        // Fills what Unity's deserialization never leaves null: arrays, lists, strings, serializable classes and
        // events; a component or GameObject the component refers to becomes a child named after the field (wired in
        // turn), sprites, clips and textures become blank placeholders. Then each public parameterless method that
        // the component's own class declares (but a window's Show) gets a button named after it, as the scene's
        // buttons call them.
        public static T Wire<T>(T component, int depth = 0) where T : Component
        {
            var ui = component.transform is RectTransform;
            foreach (var f in SerializedFields(component.GetType()))
            {
                // Fields already set are kept, so values given with Set before Wire survive. A
                // destroyed Unity object counts as unset.
                if (f.GetValue(component) is object current && !(current is Object o && o == null)) continue;
                var type = f.FieldType;
                // The child name is the field name without leading underscores and with the first
                // letter upper-cased, e.g. "_goalIcon" becomes "GoalIcon".
                var childName = char.ToUpper(f.Name.TrimStart('_')[0]) + f.Name.TrimStart('_').Substring(1);
                // The depth limit ends recursion for components whose fields refer to their own
                // kind. Past depth 4 such fields stay null. Abstract types can't be added, and
                // Transforms go to the next branch.
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth < 4 && type != typeof(Transform) && type != typeof(RectTransform))
                {
                    // Graphics, selectables and game UI elements get a RectTransform even under a
                    // non-UI parent.
                    var child = Go(childName, component.transform, ui || typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) || typeof(GameUiElement).IsAssignableFrom(type));
                    f.SetValue(component, Wire(child.AddComponent(type), depth + 1));
                }
                else if (type == typeof(RectTransform) || type == typeof(Transform))
                    f.SetValue(component, Go(childName, component.transform, ui || type == typeof(RectTransform)).transform);
                else if (type == typeof(GameObject))
                    f.SetValue(component, Go(childName, component.transform, ui));
                else if (type == typeof(Sprite)) f.SetValue(component, BlankSprite(childName));
                else if (type == typeof(AudioClip)) f.SetValue(component, BlankClip(childName));
                else if (type == typeof(Texture2D)) f.SetValue(component, new Texture2D(1, 1));
                else if (!typeof(Object).IsAssignableFrom(type) && f.GetValue(component) == null)
                    f.SetValue(component, Default(type));
            }

            // Method buttons go only on UI components, and never at the deepest level.
            if (ui && depth < 4) AddMethodButtons(component);
            return component;
        }

        private static void AddMethodButtons(Component component)
        {
            var type = component.GetType();
            // Only the game's own component types get buttons; Unity's and library components are
            // skipped.
            if (type.Assembly != typeof(GameUiElement).Assembly) return;
            foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Only methods that fit a UnityAction qualify: void, no parameters, not generic.
                // Property accessors are dropped as special names.
                if (m.IsSpecialName || m.GetParameters().Length > 0 || m.ReturnType != typeof(void) || m.IsGenericMethod) continue;
                // A window's own Show is called from outside it; a button inside it could never be pressed.
                if (m.Name == nameof(GameWindow.Show) && component is GameWindow) continue;
                // A child with that name already there, button or not, stops a second one, so
                // wiring twice adds nothing.
                if (component.transform.Find(m.Name) != null) continue;
                var target = component;
                var method = m;
                Button(m.Name, component.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
            }
        }

        // A plain object with Unity's deserialization defaults: arrays and lists empty, strings "", nested
        // serializable classes created.
        public static object Fill(object boxed)
        {
            foreach (var f in SerializedFields(boxed.GetType()))
                if (f.GetValue(boxed) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(boxed, Default(f.FieldType));
            return boxed;
        }

        private static object Default(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            // Value types keep their own defaults. Abstract types, interfaces and delegates are
            // left null.
            if (type.IsValueType || type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return null;
            if (typeof(IList).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            // Nested serializable classes are created and filled in turn.
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null) return Fill(Activator.CreateInstance(type));
            return null;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Stops at MonoBehaviour and at types from the assembly that defines
            // UnityEngine.Object, so engine fields are never touched.
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }
    }
}
