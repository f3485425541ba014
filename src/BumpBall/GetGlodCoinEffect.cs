/*
 * Spawns a copy of coinPrefab under this object at the given position and tweens it to coinTarget
 * over flyTime, then destroys it and calls done.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 获得金币特效：金币从给定位置飞到金币栏
    /// </summary>
    public class GetGlodCoinEffect : MonoSingleMode<GetGlodCoinEffect>
    {
        public GameObject coinPrefab;          // 金币图标
        public Transform coinTarget;           // 金币栏
        public float flyTime = 0.5f;           // 飞行时间

        public void PlayGetGlodCoinEffect(Vector3 position, Action done)
        {
            GameObject coin = Instantiate(coinPrefab, transform);
            coin.transform.position = position;
            coin.SetActive(true);
            // SetUpdate(true) runs the tween on unscaled time, so the coin still flies while
            // Time.timeScale is 0; done may be null.
            coin.transform.DOMove(coinTarget.position, flyTime).SetUpdate(true).OnComplete(delegate
            {
                Destroy(coin);
                done?.Invoke();
            });
        }
    }
}
