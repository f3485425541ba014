using lanrorel;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The hub scene that Unity would load, built in code: each part of the game builds its objects, sets
    /// the inspector fields and wires each button to the method it calls (the button is named after it).
    /// Prefabs lie under the inactive "[Assets]" root. Art and sound are blank placeholders.
    /// </summary>
    public partial class HubScene
    {
        /// <summary>Inactive root of the prefabs.</summary>
        public GameObject assets;
        /// <summary>Root of the UI.</summary>
        public GameObject canvas;
        public Camera mainCamera;
        public JZGameCtrl ctrl;

        /// <summary>Empties the world, the saved values and the random numbers, then loads the scene.</summary>
        public static HubScene Load(int seed = 1)
        {
            Host.Reset();
            PlayerPrefs.DeleteAll();
            Random.InitState(seed);
            var scene = new HubScene();
            Host.Load(scene.Build);
            return scene;
        }

        void Build()
        {
            assets = new GameObject("[Assets]");
            assets.SetActive(false);
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            mainCamera = cam.AddComponent<Camera>();
            canvas = new GameObject("Canvas", typeof(RectTransform));
            BuildHub();
            BuildShop();
            BuildBall();
            BuildLormelix();
            BuildCqpz();
            BuildStackball();
        }

        partial void BuildHub();
        partial void BuildShop();
        partial void BuildBall();
        partial void BuildLormelix();
        partial void BuildCqpz();
        partial void BuildStackball();

        /// <summary>A plain object under parent (a root when parent is null).</summary>
        public static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name);
            return Place(go, parent, active);
        }

        /// <summary>A UI object (with a RectTransform) under parent.</summary>
        public static GameObject Ui(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            return Place(go, parent, active);
        }

        static GameObject Place(GameObject go, GameObject parent, bool active)
        {
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>A UI child holding component T.</summary>
        public static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
        {
            return Ui(name, parent, active).AddComponent<T>();
        }

        /// <summary>A plain child holding component T.</summary>
        public static T Obj<T>(string name, GameObject parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            var t = Ui<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A button wired, as the editor wires it, to a script's method.</summary>
        public static Button Button(string name, GameObject parent, UnityAction call, bool active = true)
        {
            var b = Ui<Button>(name, parent, active);
            UnityEventTools.AddPersistentListener(b.onClick, call);
            return b;
        }

        /// <summary>A button wired to a script's method that takes an int.</summary>
        public static Button Button(string name, GameObject parent, UnityAction<int> call, int argument)
        {
            var b = Ui<Button>(name, parent);
            UnityEventTools.AddIntPersistentListener(b.onClick, call, argument);
            return b;
        }

        /// <summary>A button wired to a script's method that takes a bool.</summary>
        public static Button Button(string name, GameObject parent, UnityAction<bool> call, bool argument)
        {
            var b = Ui<Button>(name, parent);
            UnityEventTools.AddBoolPersistentListener(b.onClick, call, argument);
            return b;
        }

        /// <summary>A material of that colour.</summary>
        public static Material Mat(string name, Color color)
        {
            return new Material(Shader.Find("Standard")) { name = name, color = color };
        }
    }
}
