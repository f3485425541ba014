/*
 * Keeps one skin model as a child of this object and rebuilds it from the UsingSkin preference on
 * enable and whenever jZSkinManager's changeAction fires. It is subscribed to that action only
 * while enabled. Each rebuild saves the old model's colour, destroys it, loads the ball prefab
 * from Resources and resets its local transform.
 */
using UnityEngine;
using lormelix;



namespace lanrorel
{
    public class SkinChanger : MonoBehaviour
    {

        public GameObject lastSkin;


        public JZSkinManager jZSkinManager;

        public Material material;

        public Color matColor;

        public Color lastSkinColor = Color.black;

        public PlayerController lormelixPlayerController;

        private void OnEnable()
        {
            SkinChange();
            jZSkinManager.changeAction += SkinChange;
        }
        private void OnDisable()
        {
            jZSkinManager.changeAction -= SkinChange;
        }

        public void SkinChange()
        {

            if (lastSkin != null)
            {
                // The outgoing skin's colour is kept in lastSkinColor before its model is
                // destroyed.
                lastSkinColor = lastSkin.GetComponentInChildren<MeshRenderer>().material.GetColor("_Color");
                Destroy(lastSkin);
            }


            // Stored skin 0 loads prefab 1, and the clamp keeps every load within prefabs 1 to 30;
            // for example, a stored 40 loads 30.
            int index = PlayerPrefs.GetInt("UsingSkin", 0) + 1;
            index = Mathf.Clamp(index, 1, 30);
            lastSkin = GetObj(index);
            lastSkin.transform.SetParent(transform);
            lastSkin.transform.localScale = Vector3.one;
            lastSkin.transform.localPosition = Vector3.zero;
            lastSkin.transform.localRotation = Quaternion.identity;


            // In lanrorel mode the prefab's own material is replaced by the shared one tinted
            // matColor.
            if (JZGameCtrl.ins.currentGameMode == GameMode.lanrorel)
            {
                // The shared material is recoloured on each rebuild, so every object using it
                // changes colour too.
                material.SetColor("_Color", matColor);
                lastSkin.GetComponentInChildren<MeshRenderer>().material = material;
            }


        }

        GameObject GetObj(int index)
        {
            return Instantiate(Resources.Load<GameObject>("Ball/Prefabs/" + index));
        }


        void Update()
        {

        }



    }
}
