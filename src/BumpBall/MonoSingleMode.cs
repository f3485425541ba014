/*
 * Each subclass T gets its own static mInstance, set by the last T whose Awake ran; overrides must
 * call base.Awake.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 单例基类：Awake 时记下实例
    /// </summary>
    public class MonoSingleMode<T> : MonoBehaviour where T : MonoSingleMode<T>
    {
        public static T mInstance;
        protected virtual void Awake()
        {
            mInstance = (T)this;
        }
    }
}
