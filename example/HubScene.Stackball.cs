using UnityEngine;

namespace Example
{
    public partial class HubScene
    {
        /// <summary>Root of the stackball mode: its controller, ball and the level built for the saved index.</summary>
        public GameObject stackball;
        public GameChangeManager gameChangeManager;
        public BallProject.GameController stackballCtrl;
        /// <summary>The hub's main world, hidden while a stackball level plays.</summary>
        public GameObject mainGame;

        /// <summary>
        /// The stackball mode: GameChangeManager (active, at the root) builds the "StackLevel" prefab (a stack
        /// of blank platforms) under the mode's root; the controller and its ball sit in the root; Ads at the root.
        /// </summary>
        partial void BuildStackball()
        {
            stackball = Obj("StackballMode", null, false);
            ctrl.stackballMode = stackball;
            mainGame = Obj("MainGame", null);

            // A stack of blank platforms: the third is black ("Enemy"), the last is the base ("Finish").
            var level = Obj("StackLevel", assets);
            for (int i = 0; i < 5; i++)
            {
                var platform = Obj<Collider>("Platform" + i, level);
                platform.transform.localPosition = new Vector3(0, -i, 0);
                platform.tag = i == 2 ? "Enemy" : i == 4 ? "Finish" : "Untagged";
            }

            gameChangeManager = Obj<GameChangeManager>("GameChangeManager", null);
            gameChangeManager.MainGameObj = mainGame;
            gameChangeManager.levelPrefab = level;
            gameChangeManager.levelRoot = stackball.transform;

            // The ball's body: its contacts reach the controller.
            stackballCtrl = Obj<BallProject.GameController>("StackballController", stackball);
            stackballCtrl.gameObject.AddComponent<Rigidbody>();
            stackballCtrl.player = Obj<Collider>("StackBall", stackballCtrl.gameObject).gameObject;
            Obj<Ads>("Ads", null);
        }
    }
}
