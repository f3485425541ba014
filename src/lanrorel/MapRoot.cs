using UnityEngine;

namespace lanrorel
{
    /// <summary>
    /// Readies a ball round on the saved level: places the ball and resets the target.
    /// </summary>
    public class MapRoot : MonoBehaviour
    {
        public BallMove ballMove;
        public BaZi baZi;

        public void CreateMap()
        {
            ballMove.MapStart(JZGameCtrl.Level);
            baZi.Init();
        }
    }
}
