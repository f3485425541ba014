/*
 * Thin wrappers that send analytics calls through TJGsa, each using the given string as the id.
 */
namespace BumpBall
{
    /// <summary>
    /// 统计事件
    /// </summary>
    public static class AnalyzeEventHelp
    {
        public static void AnalyzeEvent(string eventName)
        {
            TJGsa.Event(new TJGsa.Param { id = eventName });
        }

        public static void AnalyzeStartLevel(string level)
        {
            TJGsa.LevelStart(new TJGsa.Param { id = level });
        }

        public static void AnalyzeFailLevel(string level)
        {
            // A failure is sent as a plain event with id LevelFail, carrying the level under the
            // key "level".
            TJGsa.Param param = new TJGsa.Param { id = "LevelFail" };
            param.dic.Add("level", level);
            TJGsa.Event(param);
        }
    }
}
