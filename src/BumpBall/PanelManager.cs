/*
 * Shows one child panel at a time, found by the enum value's name among this object's children,
 * and remembers one earlier panel for going back. OpenPanel and HidePanel share currentPanel and
 * lastPanel, and HideAllPanel clears both.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 界面管理：界面是它的子物体，以枚举名命名
    /// </summary>
    public class PanelManager : MonoSingleMode<PanelManager>
    {
        public enum mSceneNameEnum
        {
            StartPanel,
            GamePanel,
            SkinShopPanel,
            GiftPanel
        }
        private GameObject currentPanel;       // 当前界面
        private GameObject lastPanel;          // 上一个界面，返回时打开

        /// <summary>
        /// 打开界面，隐藏其它界面，记下之前的界面
        /// </summary>
        public void OpenPanel(mSceneNameEnum sceneName)
        {
            // Each enum value needs a direct child with the same name, or this line throws.
            GameObject panel = transform.Find(sceneName.ToString()).gameObject;
            // Reopening the shown panel keeps lastPanel, so going back still goes to the earlier
            // panel.
            if (panel != currentPanel)
            {
                lastPanel = currentPanel;
                currentPanel = panel;
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject != panel)
                {
                    child.gameObject.SetActive(false);
                }
            }
            panel.SetActive(true);
        }

        /// <summary>
        /// 关闭当前界面，返回上一个界面
        /// </summary>
        public void HidePanel()
        {
            // Going back works only one step: lastPanel is cleared here, so another OpenPanel is
            // needed before the next call.
            currentPanel.SetActive(false);
            currentPanel = lastPanel;
            lastPanel = null;
            currentPanel.SetActive(true);
        }

        public void HideAllPanel()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            currentPanel = null;
            lastPanel = null;
        }
    }
}
