namespace BumpBall
{
    /// <summary>
    /// 在线配置帮助
    /// </summary>
    public static class TJCfgHelp
    {
        /// <summary>
        /// 配置是否允许显示广告
        /// </summary>
        public static bool TJCfgCanShowAD()
        {
            return TJCfg.adOpen;
        }
    }
}
