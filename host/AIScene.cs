using UnityEngine;

namespace Host
{
    /// <summary>
    /// Free training: the training select view and scene "train", the fight scene the training and
    /// the tutorial load (the CPU's AIManager is added by the game when it makes player 2 an AI).
    /// </summary>
    public static class AIScene
    {
        public const string TrainView = "UI/UIViews/BWUITrain";

        public static void Register()
        {
            Engine.RegisterScene("train", () => FightScene.Build());
            Engine.RegisterResource(TrainView, TrainSelect());
        }

        /// <summary>
        /// The training select view: the select view's tree (rosters, both sides, VS panel, map
        /// background) and the tips shown while picking.
        /// </summary>
        private static GameObject TrainSelect()
        {
            GameObject root = SelectScene.Select("BWUITrain", typeof(BWUITrain));
            Scenes.Child(root, "TipsContainer");
            return root;
        }
    }
}
