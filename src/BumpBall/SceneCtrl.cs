/*
 * Base for panel scripts. Each BindButton call adds one more click listener that runs the action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BumpBall
{
    /// <summary>
    /// 界面基类
    /// </summary>
    public class SceneCtrl : MonoBehaviour
    {
        /// <summary>
        /// 绑定按钮点击事件
        /// </summary>
        protected void BindButton(Button button, Action action)
        {
            button.onClick.AddListener(action.Invoke);
        }
    }
}
