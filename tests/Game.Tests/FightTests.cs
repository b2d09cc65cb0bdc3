using Xunit;
using UnityEngine;
using static Game.Tests.TestFight;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// A fight round: the map scene starts the fighters, keys drive them through their
    /// commands and actions, hits change life, energy, anger and combo, and KO or time-out ends the
    /// round.
    /// </summary>
    public class FightTests
    {
        /// <summary>
        /// Player 1 presses a button; waits until its action shows.
        /// </summary>
        private static void Attack(KeyCode key, StateType action)
        {
            Hold(1, key);
            Assert.True(Engine.RunUntil(() => State(P1) == action, 10));
        }

        [Fact]
        public void RoundRunsFromIntroToKnockOut()
        {
            TestGame.StartVersus();
            Assert.Equal("60", Clock);
            Assert.Equal(StateType.Idle, State(P1));
            Assert.Equal(StateType.Idle, State(P2));

            Close();
            Attack(KeyCode.I, StateType.IdleKick);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 60));
            Assert.Equal(StateType.IdleBeHit, State(P2));
            Assert.Equal(P2.hp / (float)P2.maxHp, BackgroundContainer.Instance.p2LifeSlider.value);
            Assert.Equal(1, P1.combo);
            // The kick's row: 40 energy to the attacker, 15 to the one hit; anger grows with the
            // life lost (maxAnger over maxHp per point above half life).
            Assert.Equal(40, P1.energy);
            Assert.Equal(15, P2.energy);
            Assert.Equal((P2.maxHp - P2.hp) * P2.maxAnger / P2.maxHp, P2.anger, 3);
            Assert.Equal(0f, P1.anger);
            Assert.Equal(40f / P1.maxEnergy * 5, BackgroundContainer.Instance.p1EnergySliderList[0].value, 3);

            // Late in the round player 1 keeps at it until player 2 is knocked out (some 30 s of
            // throws, a few seconds left): player 1 wins the round, its first flag lights, and
            // Escape neither resumes the clock nor lets it judge the round again; the map reloads
            // for round 2.
            Assert.True(Engine.RunUntil(() => Clock == "32", 2000));
            GameOverTests.KnockOut(2);
            Assert.True(Actions(P2).GetIsDead());
            Assert.True(Engine.RunUntil(() => Singleton<RoundData>.Instance.p1WinCount == 1, 600));
            Transform flags = BackgroundContainer.Instance.transform.Find("BackgroundContainer/P1winGrid");
            Assert.True(flags.Find("Win1").gameObject.activeSelf);
            Assert.False(flags.Find("Win2").gameObject.activeSelf);
            Press(KeyCode.Escape);
            Assert.Equal("Player2", ScenesMansger.DeadPlayerTag);
            Assert.True(GameObject.Find("FightGlobal/FightUI/Panel/GameContainer/KOSprite").activeSelf);
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.WinSmall, 600));
            RunToFight("future");
            Assert.Equal(1, Singleton<RoundData>.Instance.fightCount);
            Assert.Equal(2, Singleton<RoundData>.Instance.round);
            Assert.Equal(1, Singleton<RoundData>.Instance.p1WinCount);
            Assert.Equal(P2.maxHp, P2.hp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void TimeOutGivesTheRoundToTheFighterWithMoreLife()
        {
            TestGame.StartVersus();
            Close();
            Attack(KeyCode.U, StateType.IdlePunch);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
            // The 60 s clock runs out.
            Assert.True(Engine.RunUntil(() => BackgroundContainer.Instance.isTimeOver, 4000));
            Assert.Equal("00", Clock);
            Assert.True(Engine.RunUntil(() => GameContainer.Instance.transform.Find("TimeOverLabel").gameObject.activeSelf, 60));
            Assert.Equal("Player2", ScenesMansger.DeadPlayerTag);
            Assert.True(Engine.RunUntil(() => Singleton<RoundData>.Instance.p1WinCount == 1, 600));
            Assert.Equal(0, Singleton<RoundData>.Instance.p2WinCount);
            // Life no longer changes after the clock has run out.
            int hp = P2.hp;
            P2.SetHp(1);
            Assert.Equal(hp, P2.hp);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        /// <summary>
        /// Player 2 steps back (its right arrow: the guard) as player 1 presses the button.
        /// </summary>
        private static void AttackIntoGuard(KeyCode key, StateType action)
        {
            Input.SetKey(KeyCode.RightArrow, true);
            Attack(key, action);
        }

        [Fact]
        public void GuardTakesLessDamageFromTheGuardsParryButAThrowGoesThrough()
        {
            TestGame.StartVersus();
            RoleAttributeInfo attacker = Singleton<ServerData>.Instance.nativeData[1].Attribute;
            RoleAttributeInfo guard = Singleton<ServerData>.Instance.nativeData[2].Attribute;
            float attackerParry = attacker.RoleParryReduction;
            float guardParry = guard.RoleParryReduction;
            try
            {
                attacker.RoleParryReduction = 0f;
                guard.RoleParryReduction = 0.5f;
                Close();
                AttackIntoGuard(KeyCode.U, StateType.IdlePunch);
                Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 30));
                Assert.Equal(StateType.IdleDefend, State(P2));
                // HurtDefend 10 of the attacker's RoleATK, less the guard's parry reduction.
                Assert.Equal((int)(attacker.RoleATK * 10 / 50 * (1 - 0.5f)), P2.maxHp - P2.hp);
                Assert.True(Engine.RunUntil(() => State(P2) == StateType.MoveBackward, 60));
                Input.SetKey(KeyCode.RightArrow, false);

                // A throw (J) catches the guarding fighter anyway, then slams for its full damage.
                Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle, 60));
                Close();
                int before = P2.hp;
                AttackIntoGuard(KeyCode.J, StateType.Skill1);
                Assert.True(Engine.RunUntil(() => State(P2) == StateType.BeThroing, 30));
                Assert.True(Engine.RunUntil(() => P2.hp < before, 30));
                Assert.Equal(StateType.HitDown, State(P2));
                Assert.Equal(attacker.RoleATK * 50 / 50, before - P2.hp);
                Input.SetKey(KeyCode.RightArrow, false);
                Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
            }
            finally
            {
                attacker.RoleParryReduction = attackerParry;
                guard.RoleParryReduction = guardParry;
            }
        }

        /// <summary>
        /// Player 1 presses a button (in a chain, while its last blow's hit window is still open);
        /// waits until the blow has landed and the hit-stop after it is over.
        /// </summary>
        private static void Chain(KeyCode key)
        {
            int hp = P2.hp;
            Press(key);
            Assert.True(Engine.RunUntil(() => P2.hp < hp, 30));
            Engine.Run(5);
        }

        [Fact]
        public void HitsChainIntoACombo()
        {
            TestGame.StartVersus();
            Close();
            // Punch, kick, punch (her move list's chain), each cutting into the last as it lands,
            // hit while player 2 still reels: the combo counts 1, 2, 3, and the last punch is
            // scaled to 0.8 by the count it makes.
            int atk = Singleton<ServerData>.Instance.nativeData[1].Attribute.RoleATK;
            Chain(KeyCode.U);
            Assert.Equal(1, P1.combo);
            Chain(KeyCode.I);
            Assert.Equal(2, P1.combo);
            int before = P2.hp;
            Chain(KeyCode.U);
            Assert.Equal(3, P1.combo);
            Assert.Equal((int)(atk * 20 / 50 * 0.8f), before - P2.hp);
            Assert.Equal("3", GameObject.Find("FightGlobal/FightUI/Panel/BackgroundContainer/BackgroundContainer/P1Combo/ComboLabel").GetComponent<UILabel>().text);
            Assert.Equal(3, AchievementManager.Ins.maxCombo);

            // Once player 2 has recovered, a new hit starts the count again.
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle && State(P2) == StateType.Idle, 200));
            Close();
            Chain(KeyCode.U);
            Assert.Equal(1, P1.combo);
        }

        [Fact]
        public void AMotionSpecialComesOutFromItsKeysAndKnocksDown()
        {
            TestGame.StartVersus();
            Close();
            // Yukina's special, forward, down, forward and the throw button (F_D_F;E in her move
            // list), tapped as one motion: the special, not the throw, and player 2 goes down.
            Hold(2, KeyCode.D);
            Hold(2, KeyCode.S);
            Hold(2, KeyCode.D);
            Attack(KeyCode.J, StateType.Skill2);
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp, 60));
            Assert.Equal(StateType.HitDown, State(P2));
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void TheSButtonDoesTheSuperOnAFullAngerBarElseSpendsEnergy()
        {
            // Free training, player 1 close; paused, the AI options fill its energy and fury bars.
            AITests.TrainFrom(StartToMenu());
            Close();
            PauseContainer pause = PauseContainer.Instance;
            Click(BackgroundContainer.Instance, "BackgroundContainer/PauseButton");
            Click(pause.fightPauseContainer.transform, "MaunContainer/AIButton");
            Assert.True(Engine.RunUntil(() => pause.aiChooseList[5].activeInHierarchy, 120));
            Click(pause.aiChooseList[4]);
            Click(pause.aiChooseList[5]);
            Click(pause.fightPauseContainer.transform, "MaunContainer/ContinueButton");

            // S (K) on the full anger bar: the super, which empties it, spends no energy and knocks
            // player 2 down.
            Attack(KeyCode.K, StateType.Skill4);
            Assert.Equal(0f, P1.anger);
            Assert.Equal(P1.maxEnergy, P1.energy);
            Assert.True(Engine.RunUntil(() => State(P2) == StateType.HitDown, 60));
            // S again, the anger bar short: the energy attack, which spends one bean of energy.
            Assert.True(Engine.RunUntil(() => State(P1) == StateType.Idle, 200));
            Attack(KeyCode.K, StateType.Skill3);
            Assert.Equal(P1.maxEnergy - 100, P1.energy);
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }

        [Fact]
        public void AttackStagesPlayAtTheSpeedTheirTimesGive()
        {
            TestGame.StartVersus();
            // The kick (1 s clip) has stages at 0.2 and 0.6 lasting 100, 800 and 200 ms: speed 2,
            // then 0.5 while the attack stage lasts, then 2.
            Attack(KeyCode.I, StateType.IdleKick);
            ActionBase kick = Actions(P1).currentAction;
            Animator animator = P1.GetComponent<Animator>();
            Engine.Step();
            Assert.Equal(ActionStageType.Move, kick.GetActionStageType());
            Assert.Equal(2f, animator.speed, 3);
            Assert.True(Engine.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f, 60));
            Assert.Equal(ActionStageType.Attack, kick.GetActionStageType());
            Assert.Equal(0.5f, animator.speed, 3);
            Assert.True(Engine.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f, 120));
            Assert.Equal(ActionStageType.Receive, kick.GetActionStageType());
            Assert.Equal(2f, animator.speed, 3);
        }

        [Fact]
        public void AnEffectHitsInItsFirstFrameWindowAndStepsOneEntryAtATime()
        {
            TestGame.StartVersus();
            // Player 1's effect (as a skill's projectile prefab holds it) sits on player 2's chest:
            // two frame windows of 0.2 s with one box each, three hit entries.
            GameObject go = new GameObject("Effect");
            go.SetActive(false);
            go.tag = Tags.Player1Effect;
            go.transform.position = P2.transform.position + new Vector3(0f, 1.4f, 0f);
            HitBoxManager boxes = go.AddComponent<HitBoxManager>();
            for (int k = 0; k < 2; k++)
            {
                HitBoxFrames frames = Host.Scenes.Child(go, "Frames" + k).AddComponent<HitBoxFrames>();
                Host.Scenes.Child(frames.gameObject, "Box");
                frames.frameBeginTime = 0.2f * k;
                frames.frameEndTime = 0.2f * (k + 1);
                frames.Reset();
                boxes.hitBoxFramesList.Add(frames);
            }
            HitInfoEffect effect = go.AddComponent<HitInfoEffect>();
            effect.assistEffectInfo = new AssistEffectInfo();
            effect.isDestroyWhenHitOver = false;
            effect.moveSpeed = 0f;
            effect.selfActionManager = Actions(P1);
            effect.targetActionManager = Actions(P2);
            effect.playerName = P1.playerName;
            for (int i = 0; i < 3; i++)
            {
                effect.effectHitInfoList.Add(new EffectHitInfo { hitInfoID = 1 });
            }
            go.SetActive(true);
            boxes.RegisterCompoent(P1.GetComponent<Player>());
            effect.InitEffect();

            // The first window's box hits before the timer reaches the second window.
            Assert.True(Engine.RunUntil(() => P2.hp < P2.maxHp || boxes.timer >= 0.2f, 30));
            Assert.True(P2.hp < P2.maxHp);
            Assert.True(boxes.timer < 0.2f);
            Assert.True(effect.effectHitInfoList[0].isCanNotHitPlayer);

            // An entry that hit a player and an effect moves on to the next entry, not past it.
            effect.WhenEffectHitEffect();
            Engine.Step();
            effect.WhenEffectHitEffect();
            Assert.True(effect.effectHitInfoList[1].isCanNotHitEffects);
            Assert.False(effect.effectHitInfoList[2].isCanNotHitEffects);
        }
    }
}
