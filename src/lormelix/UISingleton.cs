using UnityEngine;

namespace lormelix
{
    /// <summary>
    /// Base of the mode's panels: one instance per panel type, and the canvas that holds the
    /// mode's GameController.
    /// </summary>
    public class UISingleton<T> : MonoBehaviour where T : UISingleton<T>
    {
        public static T instance;
        public GameObject canvas;

        protected virtual void Awake()
        {
            instance = (T)this;
        }

        // Panels override these to act when shown or hidden.
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
