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

            var level = Obj("StackLevel", assets);
            for (int i = 0; i < 5; i++) Obj("Platform" + i, level).transform.localPosition = new Vector3(0, -i, 0);

            gameChangeManager = Obj<GameChangeManager>("GameChangeManager", null);
            gameChangeManager.MainGameObj = mainGame;
            gameChangeManager.levelPrefab = level;
            gameChangeManager.levelRoot = stackball.transform;

            stackballCtrl = Obj<BallProject.GameController>("StackballController", stackball);
            stackballCtrl.player = Obj("StackBall", stackball);
            Obj<Ads>("Ads", null);
        }
    }
}
