/*
 * Picks a random ball colour and road colour on each call, never repeating the previous index of
 * either. It applies them to the ball's SkinChanger and material, the road and end materials, and
 * a sprite. Full-brightness copies of both colours are kept in ballColor and roadColor, which
 * BallMove reads for its particle and end-sprite colours.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace lanrorel
{
    public class ColorManager : MonoBehaviour
    {
        public static ColorManager ins;
        public Color[] ballcolors;
        public Color[] roadColors;

        public Transform ballMat;
        public Material roadMat;
        public Material endMat;
        public Material baseBallMat;

        public BallMove ballMove;
        public SpriteRenderer spriteRenderer;


        public Color roadColor;
        public Color ballColor;
        private void Awake()
        {
            // Set before RandomColor runs because BallMove.SyncParticleColor, called at its end,
            // reads ColorManager.ins.
            ins = this;
            RandomColor();
        }
        
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public int lastBallColor = -1;
        public int lastRoadColor = -1;

        public void RandomColor()
        {
            var newColor = Random.Range(0, ballcolors.Length);
            // Rerolls until the index differs from the last one; the starting value -1 accepts any
            // first pick.
            while (newColor == lastBallColor)
            {
                newColor = Random.Range(0, ballcolors.Length);
            }

            lastBallColor = newColor;
            ballMat.GetComponentInChildren<SkinChanger>().matColor = ballcolors[lastBallColor];
            if (ballMat.GetComponentInChildren<MeshRenderer>())
            {
                ballMat.GetComponentInChildren<MeshRenderer>().material.SetColor("_Color", ballcolors[lastBallColor]);
            }
            
            newColor = Random.Range(0, roadColors.Length);
            while (newColor == lastRoadColor)
            {
                newColor = Random.Range(0, roadColors.Length);
            }

            lastRoadColor = newColor;
            endMat.SetColor("_Color", roadColors[lastRoadColor]);
            roadMat.SetColor("_Color", roadColors[lastRoadColor]);
            
            //粒子颜色修改
            float h=0,s=0,v=0;
            Color.RGBToHSV(ballcolors[lastBallColor], out h, out s, out v);
            // Keeps hue and saturation but forces value to 1, so a dark palette entry still gives
            // a bright particle colour.
            ballColor = Color.HSVToRGB(h, s, 1);
            spriteRenderer.color = ballColor;
            Color.RGBToHSV(roadColors[lastRoadColor], out h, out s, out v);
            roadColor = Color.HSVToRGB(h, s, 1);
            ballMove.SyncParticleColor();
        }
    }
}
