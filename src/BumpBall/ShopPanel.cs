using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 商店面板
    /// </summary>
    public class ShopPanel : SceneCtrl
    {

    }
}
