/*
 * Swaps the platform's material for the one at the given index in platfromMaterials. The index
 * must be inside that array.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 平台配色
    /// </summary>
    public class PlatfromColorManage : MonoSingleMode<PlatfromColorManage>
    {
        public MeshRenderer platfrom;          // 平台
        public Material[] platfromMaterials;   // 每种配色的平台材质

        public void ChangePlatfromColorMaterial(int index)
        {
            platfrom.material = platfromMaterials[index];
        }
    }
}
