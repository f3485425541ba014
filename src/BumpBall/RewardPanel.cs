using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 每天首次登录的奖励面板
    /// </summary>
    public class RewardPanel : SceneCtrl
    {

    }
}
