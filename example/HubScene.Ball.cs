/*
 * Builds the ball-run mode as one object tree and links its parts to each other and to the hub's
 * controller, revive panel, canvas and skin manager. BuildBall fills the public fields that other
 * code reads, and it calls Spline for each road and RingPrefab for the ring template. It writes
 * into ctrl, reviveUI, canvas and skinManager, so the hub must already be built when it runs. The
 * colliders and trigger flags set here decide which message the "hit" command sends: a trigger
 * collider gives OnTriggerEnter, and a solid one gives OnCollisionEnter.
 */
using lanrorel;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public partial class HubScene
    {
        /// <summary>Root of the ball mode (lanrorel): road, ball, rings, target, camera, colours.</summary>
        public GameObject ballMode;
        public BallMove ballMove;
        public BaZi baZi;
        public MainUI mainUI;
        public ColorManager colorManager;

        /// <summary>
        /// The ball mode: a straight road 370 long (20 s of run at the ball's speed), the leap path to the
        /// standing target BaZi 30 further on, the ball (offset, animated body with the "BallRun" jumps,
        /// skin holder, leap helper and effects), the ring prefab, the camera, the colours and the HUD.
        /// Skins "Ball/Prefabs/1".."30" are blank placeholders registered as resources.
        /// </summary>
        partial void BuildBall()
        {
            // The root is created inactive and handed to the controller as lanrorelMode, so no
            // part of the mode updates or renders until that root is switched on.
            ballMode = Obj("LanrorelMode", null, false);
            ctrl.lanrorelMode = ballMode;

            // Road and end get separate material instances, both starting at mid grey 0.5, so
            // ColorManager can colour one without changing the other.
            var roadMat = Mat("Road", new Color(0.5f, 0.5f, 0.5f));
            var endMat = Mat("End", new Color(0.5f, 0.5f, 0.5f));
            var ballMat = Mat("Ball", Color.white);
            // The road runs from z 0 to z 370. At 20 s per run, that gives 370 / 20 = 18.5 units
            // per second.
            var road = Spline("Road", new Vector3(0, 0, 0), new Vector3(0, 0, 370));
            road.gameObject.AddComponent<MeshRenderer>().sharedMaterial = roadMat;

            for (int i = 1; i <= 30; i++)
            {
                // Each skin sits under assets and shares ballMat through its "Mesh" child, so the
                // thirty skins differ only by name.
                var skin = Obj("Ball" + i, assets);
                Obj<MeshRenderer>("Mesh", skin).sharedMaterial = ballMat;
                Host.AddResource("Ball/Prefabs/" + i, skin);
            }

            ballMove = Obj<BallMove>("Ball", ballMode);
            // Gravity is off on the ball's Rigidbody, so physics adds no downward pull to it.
            ballMove.gameObject.AddComponent<Rigidbody>().useGravity = false;
            // With its own Collider, the ball also receives the message back from Hit. For
            // example, "hit Ball BaZi" gives BaZi an OnTriggerEnter carrying the ball's collider.
            ballMove.gameObject.AddComponent<Collider>();
            ballMove.curvySpline = road;
            // The control points make an arch: the end road rises from height 0 to 6 over the
            // first 10 units, stays at 6 until 20, and comes back to 0 at 30.
            ballMove.endCurvySpline = Spline("EndRoad", Vector3.zero, new Vector3(0, 6, 10), new Vector3(0, 6, 20), new Vector3(0, 0, 30));
            // The trail spline starts with no control points, because none are passed.
            ballMove.tuoweiCurvySpline = Spline("Trail");
            ballMove.curvySplineSegmentPrefab = Obj<CurvySplineSegment>("CP", assets);
            ballMove.ballOffset = new Vector3(0, 0.5f, 0);
            ballMove.maxoffset = 3;
            ballMove.maxCount = 20;
            ballMove.offsetXTran = Obj("OffsetX", ballMove.gameObject).transform;

            // The body hangs under OffsetX, so it moves with any sideways shift applied to that
            // transform.
            var body = Obj("BallAni", ballMove.offsetXTran.gameObject);
            ballMove.ballAni = body.AddComponent<Animator>();
            var run = new AnimationClip { name = "BallRun", length = 0.5f, isLooping = true };
            // The event at 0.25 s falls halfway through the 0.5 s looping clip. PlayEffect2 is
            // therefore called once per loop, twice a second while BallRun plays.
            run.AddEvent(new AnimationEvent { time = 0.25f, functionName = "PlayEffect2" });
            ballMove.ballAni.runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = new[] { new AnimationClip { name = "BallIdle", length = 1, isLooping = true }, run }
            };
            // PlayEff is on the same object as the Animator because Unity delivers animation
            // events only to components on the animator's own GameObject.
            var eff = body.AddComponent<PlayEff>();
            eff.ballRoot = ballMove;
            eff.obj = Obj("JumpEff", assets, false);
            Obj<ParticleSystem>("Dust", eff.obj);
            Obj<ParticleSystem>("Splash", eff.obj);

            var changer = Obj<SkinChanger>("Skin", body);
            changer.jZSkinManager = skinManager;
            changer.material = ballMat;
            // _Object is the skin holder under the body, not the ball root.
            ballMove._Object = changer.gameObject;

            ballMove.endHelpPoint = Obj("EndHelpPoint", ballMove.offsetXTran.gameObject).transform;
            // At zero scale the end helper point and its EndBall child render at no size until
            // something scales them up.
            ballMove.endHelpPoint.localScale = Vector3.zero;
            ballMove.EndEff = Obj("EndEff", ballMove.gameObject, false);
            ballMove.endFly = Obj("EndFly", ballMove.gameObject, false);
            ballMove.meshRenderers = new[]
            {
                Obj<MeshRenderer>("EndBall", ballMove.endHelpPoint.gameObject), Obj<MeshRenderer>("FlyBall", ballMove.endFly)
            };
            ballMove.endSprite = Obj<SpriteRenderer>("EndSprite", ballMove.endFly);
            // These particle systems go straight onto EndEff and EndFly, and both of those objects
            // start inactive.
            ballMove.needSyncParticles = new[] { ballMove.EndEff.AddComponent<ParticleSystem>(), ballMove.endFly.AddComponent<ParticleSystem>() };

            ballMove.tingRoot = Obj("Rings", ballMode).transform;
            ballMove.ringPrefab = RingPrefab();

            baZi = Obj<BaZi>("BaZi", ballMode);
            baZi.targetPos = new Vector3(0, 0.5f, 386.3f);
            // targetPos is also written as the local position, so the two agree at start. Its
            // height of 0.5 equals ballOffset's y.
            baZi.transform.localPosition = baZi.targetPos;
            baZi.gameObject.AddComponent<MeshRenderer>().sharedMaterial = endMat;
            // BaZi's collider is a trigger, so touching it through "hit" sends OnTriggerEnter and
            // not OnCollisionEnter.
            baZi.gameObject.AddComponent<Collider>().isTrigger = true;
            baZi.midPoint = Obj("MidPoint", baZi.gameObject);
            baZi.hitPoint = Obj("HitPoint", baZi.gameObject);
            baZi.hitEffect = Obj("HitEffect", baZi.gameObject, false);

            var map = Obj<MapRoot>("MapRoot", ballMode);
            map.ballMove = ballMove;
            map.baZi = baZi;
            ctrl.mapRoot = map;
            ctrl.ballMove = ballMove;
            // MapRoot, the controller and the revive panel all hold this same BallMove instance.
            reviveUI.ballMove = ballMove;

            var cam = Obj<CamMove>("BallCamera", ballMode);
            cam.gameObject.AddComponent<Camera>();
            cam.ballMove = ballMove;
            cam.curvySpline = road;
            cam.lookTarget = ballMove.transform;
            // The camera sits 6 units above and 10 behind its look target, and aims one unit above
            // it.
            cam.offset = new Vector3(0, 6, -10);
            cam.lookOffset = Vector3.up;
            ballMove.camMove = cam;

            colorManager = Obj<ColorManager>("ColorManager", ballMode);
            // There are four ball colours and three road colours; the fourth ball colour is orange
            // (1, 0.5, 0).
            colorManager.ballcolors = new[] { Color.red, Color.yellow, new Color(0, 1, 1), new Color(1, 0.5f, 0) };
            colorManager.roadColors = new[] { Color.blue, Color.green, new Color(0.5f, 0, 1) };
            // ballMat receives the body's Transform, not a material.
            colorManager.ballMat = body.transform;
            colorManager.roadMat = roadMat;
            colorManager.endMat = endMat;
            colorManager.baseBallMat = ballMat;
            colorManager.ballMove = ballMove;
            colorManager.spriteRenderer = Obj<SpriteRenderer>("BallGlow", ballMove.offsetXTran.gameObject);

            // The HUD is created inactive under the shared canvas. Score starts with the text "0".
            mainUI = Ui<MainUI>("MainUI", canvas, false);
            mainUI.ballMove = ballMove;
            mainUI.scoreText = Label("Score", mainUI.gameObject, "0");
            mainUI.addText = Label("AddScore", mainUI.gameObject);
            mainUI.comboText = Label("Combo", mainUI.gameObject);
            mainUI.endScoreText = Label("EndScore", mainUI.gameObject);
            mainUI.progress = Ui<Image>("Progress", mainUI.gameObject);
            mainUI.guide = Ui("Guide", mainUI.gameObject);
            Label("GuideText", mainUI.guide, "Tap to start");
            ballMove.mainUI = mainUI;
            baZi.mainUI = mainUI;
            // BallMove, BaZi and the controller all share this one MainUI.
            ctrl.mainUI = mainUI;
        }

        /// <summary>A spline under the ball mode whose control points are the given positions.</summary>
        CurvySpline Spline(string name, params Vector3[] points)
        {
            var spline = Obj<CurvySpline>(name, ballMode);
            // Each point becomes a child named "CP0", "CP1" and so on, in the order given, at that
            // local position. With no points, as for Trail, the loop adds nothing and the spline
            // is empty.
            for (int i = 0; i < points.Length; i++)
                Obj<CurvySplineSegment>("CP" + i, spline.gameObject).transform.localPosition = points[i];
            return spline;
        }

        /// <summary>
        /// The ring: a solid body (crash), a trigger "BallPoint" in its middle (score) and two trigger "Side"s
        /// on its rim (combo lost). Inactive, so a copy waits unseen until its timer places it.
        /// </summary>
        GameObject RingPrefab()
        {
            var ring = Obj<RingMove>("Ring", assets, false);
            ring.gameObject.AddComponent<MeshRenderer>();
            ring.gameObject.AddComponent<Collider>();
            ring.SphereRenderer = Obj<MeshRenderer>("Sphere", ring.gameObject);
            ring.eff = Obj("Eff", ring.gameObject, false);
            ring.breakObj = Obj("Break", ring.gameObject, false);
            var point = Obj<BallPoint>("BallPoint", ring.gameObject);
            point.ringMove = ring;
            point.gameObject.AddComponent<Collider>().isTrigger = true;
            for (int i = 0; i < 2; i++)
            {
                var side = Obj<Side>("Side", ring.gameObject);
                // The two Sides, both named "Side", sit one unit left (x −1 when i is 0) and one
                // unit right (x +1 when i is 1) of the ring's centre.
                side.transform.localPosition = new Vector3(i == 0 ? -1 : 1, 0, 0);
                side.ringMove = ring;
                side.gameObject.AddComponent<Collider>().isTrigger = true;
            }
            return ring.gameObject;
        }
    }
}
