using UnityEngine;

namespace Host
{
    /// <summary>
    /// The profile view (player info, achievements, rankings) and its list rows, the mail rows, and the
    /// lasting Steam object the profile reads its stats, achievements and leaderboards from.
    /// </summary>
    public static class ProfileScene
    {
        public const string PlayerInfoView = "UI/UIViews/BWUIPlayerInfo";
        public const string AchievementItem = "UI/UIItem/BWUIAchievementItem";
        public const string RankingItem = "UI/UIItem/BWRankingListItem";
        public const string EmailItem = "UI/UIItem/EmailInfoItem";

        public static void RegisterPrefabs()
        {
            Engine.RegisterResource(PlayerInfoView, PlayerInfo());
            Engine.RegisterResource(AchievementItem, Achievement());
            Engine.RegisterResource(RankingItem, Ranking());
            Engine.RegisterResource(EmailItem, Email());
        }

        /// <summary>
        /// The Steam object of the first scene: SteamManager signs in (and keeps the object across
        /// loads), then AchievementManager registers its callbacks and requests the stats.
        /// </summary>
        public static AchievementManager Steam()
        {
            GameObject steam = new GameObject("SteamManager");
            steam.AddComponent<SteamManager>();
            return steam.AddComponent<AchievementManager>();
        }

        /// <summary>
        /// The network wait that the mail rows close when a mail is read.
        /// </summary>
        public static NetWorkOutTime NetWait()
        {
            return new GameObject("NetWorkOutTime").AddComponent<NetWorkOutTime>();
        }

        /// <summary>
        /// The profile: back button, five tabs on the left, the info panel with its labels and
        /// avatar, the achievement list and the ranking list with the own rank.
        /// </summary>
        private static GameObject PlayerInfo()
        {
            GameObject root = Engine.NewPrefab("BWUIPlayerInfo");
            Scenes.Child(root, "Container/BackButton").AddComponent<UIButton>();
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child(root, "Left/sys" + i + "Button").AddComponent<UIButton>();
            }
            string[] labels =
            {
                "LabelName", "LabelExp", "LabelTime", "lblCombo", "goldLabel", "TicketLabel", "lblPoint",
                "roundAILabel", "roundVSLabel", "mostLabel", "highLabel"
            };
            foreach (string label in labels)
            {
                Scenes.Child(root, "Head/TheNoteOne/" + label).AddComponent<UILabel>();
            }
            Scenes.Child(root, "Head/TheNoteOne/HeadSpr").AddComponent<UITexture>();
            Scenes.Child(root, "Achievement/GroupList/Scroll View").AddComponent<UIScrollView>();
            Scenes.Child(root, "Achievement/GroupList/Scroll View/Grid").AddComponent<UIGrid>();
            Scenes.Child(root, "Rank/Scroll View").AddComponent<UIScrollView>();
            Scenes.Child(root, "Rank/Scroll View/Grid").AddComponent<UIGrid>();
            Scenes.Child(root, "Rank/lblRankPoint").AddComponent<UILabel>();
            root.AddComponent<BWUIPlayerInfo>();
            return root;
        }

        /// <summary>
        /// One achievement: background, icon, name, description, points and state.
        /// </summary>
        private static GameObject Achievement()
        {
            GameObject root = Engine.NewPrefab("BWUIAchievementItem");
            Scenes.Child(root, "picBg").AddComponent<UISprite>();
            Scenes.Child(root, "picIcon").AddComponent<UISprite>();
            foreach (string label in new[] { "lblName", "lblDes", "lblProgress", "lblIsState" })
            {
                Scenes.Child(root, label).AddComponent<UILabel>();
            }
            root.AddComponent<BWUIAchievementItem>();
            return root;
        }

        /// <summary>
        /// One leaderboard row: rank, avatar, name, value and the rank badge.
        /// </summary>
        private static GameObject Ranking()
        {
            GameObject root = Engine.NewPrefab("BWRankingListItem");
            foreach (string label in new[] { "lblRankingListNum", "lblPlayerName", "lblPlayerValue" })
            {
                Scenes.Child(root, label).AddComponent<UILabel>();
            }
            Scenes.Child(root, "HeadTexture").AddComponent<UITexture>();
            Scenes.Child(root, "picRankNumBg").AddComponent<UISprite>();
            root.AddComponent<BWRankingListItem>();
            return root;
        }

        /// <summary>
        /// One mail row: theme, sender, new marker, folded body, read and delete buttons; the row's
        /// background grows when the body unfolds.
        /// </summary>
        private static GameObject Email()
        {
            GameObject root = Engine.NewPrefab("EmailInfoItem");
            root.AddComponent<UISprite>().height = 80;
            TweenHeight grow = root.AddComponent<TweenHeight>();
            grow.from = 80;
            grow.to = 240;
            grow.duration = 0.3f;
            grow.enabled = false;
            foreach (string label in new[] { "lblEamilTheme", "lblFromPlayer", "lblContent" })
            {
                Scenes.Child(root, label).AddComponent<UILabel>();
            }
            Scenes.Child(root, "picIsNew").AddComponent<UISprite>();
            Scenes.Child(root, "btnRead").AddComponent<UIButton>();
            Scenes.Child(root, "btnDel").AddComponent<UIButton>();
            root.AddComponent<EamilInfoBase>();
            return root;
        }
    }
}
