/*
 * Tests the game's three kinds of sound. The first is the music source on AudioManager's object,
 * which loads saved volumes and picks a song for each stage. The second is AudioControl's source
 * for UI clicks, selected by integer code. The third is the per-id fight sound objects in
 * AudioManager.audioDic, which AudioCreater triggers by timing and id. Each test starts from
 * TestGame.Fresh, then loads scene "Enter" or calls StartGlobal, steps frames with Engine.Run or
 * RunUntil, and checks that Engine.Errors is empty.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    public class SoundTests
    {
        /// <summary>
        /// Registers the host's objects and makes the global object as scene "Enter" does.
        /// </summary>
        private static AudioSource StartGlobal()
        {
            // RegisterAll has to come first so that Global can build the scene's objects.
            Host.Scenes.RegisterAll();
            Host.Scenes.Global();
            // The returned source is the music player, and the tests compare its clip with entries
            // of bgMusic.
            return AudioManager.Instance.GetComponent<AudioSource>();
        }

        private static bool Playing(AudioIDType id)
        {
            // Reads isPlaying on the AudioSource of the object registered under the id.
            return AudioManager.audioDic[id].GetComponent<AudioSource>().isPlaying;
        }

        [Fact]
        public void StartPlaysMusicAtSavedVolumesAndLoginClickSounds()
        {
            TestGame.Fresh();
            // Volumes saved by the settings view in an earlier run.
            Directory.CreateDirectory(PlayerSave.savepath);
            // Saved volumes are on a 0 to 1000 scale and are read back as fractions, so 800 gives
            // music volume 0.8 and 300 gives effect volume 0.3.
            PlayerSave.saveSetting("bgmVolume", 800);
            PlayerSave.saveSetting("effVolume", 300);
            Host.Scenes.RegisterAll();
            SceneManager.LoadScene("Enter");
            // Three frames are enough for Enter to build the global objects and start bgMusic[1].
            Engine.Run(3);

            AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
            Assert.Same(AudioManager.Instance.bgMusic[1], music.clip);
            Assert.True(music.isPlaying);
            Assert.Equal(0.8f, music.volume, 3);
            Assert.Equal(0.3f, AudioManager.Instance.effectVolume, 3);
            Assert.Equal(0.3f, AudioControl.Instance.audioSoure.volume, 3);
            // The click source already carries the effect volume but stays silent until a UI sound
            // is asked for.
            Assert.False(AudioControl.Instance.audioSoure.isPlaying);

            // The login click plays a UI sound and leaves the music clip unchanged.
            TestGame.Click(GameObject.Find("Login/Camera/Panel/LoginPanel/LoginButton"));
            Assert.True(AudioControl.Instance.audioSoure.isPlaying);
            Assert.Same(AudioManager.Instance.bgMusic[1], music.clip);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UIAudioPlaysOnlyKnownCodes()
        {
            TestGame.Fresh();
            StartGlobal();
            AudioSource source = AudioControl.Instance.audioSoure;
            // Code 0 and code 25, one past the last code, are both outside the known codes, so
            // neither plays.
            AudioControl.Instance.PlayUIAudio(0);
            AudioControl.Instance.PlayUIAudio(25);
            Assert.False(source.isPlaying);

            // Code 24 is the last clip field (combo): with only it missing, code 24 plays nothing.
            AudioControl.Instance.combo = null;
            AudioControl.Instance.PlayUIAudio(24);
            Assert.False(source.isPlaying);
            // A known code whose clip is still set starts the source.
            AudioControl.Instance.PlayUIAudio((int)AudioControl.Audio_UI.ChooseChange);
            Assert.True(source.isPlaying);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BackgroundMusicFollowsTheStageAndLoops()
        {
            TestGame.Fresh();
            AudioSource music = StartGlobal();
            AudioClip[] songs = AudioManager.Instance.bgMusic;

            // A stage sharing the playing song keeps it; the song loops.
            Engine.Run(30);
            // "gongdian" uses the same clip object as the starting song, so no change happens.
            AudioManager.Instance.PlayBackGroundAudio("gongdian");
            Assert.Same(songs[1], music.clip);
            // Ninety frames in, the clip is still playing.
            Engine.Run(60);
            Assert.True(music.isPlaying);

            // "bridge" switches the music to bgMusic[7] and starts it.
            AudioManager.Instance.PlayBackGroundAudio("bridge");
            Assert.Same(songs[7], music.clip);
            Assert.True(music.isPlaying);
            // An unknown stage name falls back to bgMusic[1] without logging an error.
            AudioManager.Instance.PlayBackGroundAudio("no such stage");
            Assert.Same(songs[1], music.clip);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FightSoundsPlayAtTheSettingsEffectVolume()
        {
            // The settings' sound slider dragged to 0.3, back to the menu, then a local versus fight.
            BWUIMain menu = TestGame.StartToMenu();
            TestGame.Click(menu, "Down/SystemButton");
            TestGame.Click(TestGame.Views.NowShowView, "Left/sys4Button");
            // The slider value is set directly, and the fight's one-shot scales below show it
            // carried through as 0.3.
            TestGame.Views.NowShowView.transform.Find("sys3/SoundSlider").GetComponent<UISlider>().value = 0.3f;
            TestGame.Click(TestGame.Views.NowShowView, "Container/BackButton");
            TestGame.VersusFrom(menu);

            // A punch walked into: its swing, then the attack-hit sound (not the music cue DaJi).
            TestGame.Hold(100, KeyCode.D);
            TestGame.Press(KeyCode.U);
            // U gives a punch, and the hit sound CommonA must start within 30 frames, with the
            // swing sound Move also playing.
            Assert.True(Engine.RunUntil(() => Playing(AudioIDType.CommonA), 30));
            Assert.True(Playing(AudioIDType.Move));
            Assert.False(Playing(AudioIDType.DaJi));
            AudioSource hit = AudioManager.audioDic[AudioIDType.CommonA].GetComponent<AudioSource>();
            // The one-shot scale is the slider's value, not a fixed effect volume.
            Assert.Equal(0.3f, hit.oneShotVolumeScale, 3);

            // A jump once the punch is over.
            Assert.True(Engine.RunUntil(() => TestFight.State(TestFight.P1) == StateType.Idle, 60));
            TestGame.Press(KeyCode.W);
            Assert.True(Engine.RunUntil(() => Playing(AudioIDType.Jump), 10));
            Assert.Equal(0.3f, AudioManager.audioDic[AudioIDType.Jump].GetComponent<AudioSource>().oneShotVolumeScale, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FightSoundsPlayByTimingAndIdAndBadIdsLogErrors()
        {
            TestGame.Fresh();
            StartGlobal();
            GameObject fighter = new GameObject("Fighter");
            // Two entries share the CreateEffect timing and differ only in id, which lets the
            // message argument choose between them.
            fighter.AddComponent<AudioCreater>().audioCreateInfoList = new List<AudioCreateInfo>
            {
                new AudioCreateInfo { audioID = AudioIDType.Jump, audioCreateTiming = AudioCreateTiming.StartAction },
                new AudioCreateInfo { audioID = AudioIDType.LightingTuJin, audioCreateTiming = AudioCreateTiming.CreateEffect },
                new AudioCreateInfo { audioID = AudioIDType.LightingZengFu, audioCreateTiming = AudioCreateTiming.CreateEffect },
            };

            // A non-zero value picks the entry whose id has that number; the other timing stays silent.
            fighter.SendMessage("OnCreateEffectMessage", (int)AudioIDType.LightingZengFu);
            Assert.True(Playing(AudioIDType.LightingZengFu));
            Assert.False(Playing(AudioIDType.LightingTuJin));
            Assert.False(Playing(AudioIDType.Jump));
            // Zero does not filter by id, and LightingTuJin, the CreateEffect entry not yet
            // played, now plays.
            fighter.SendMessage("OnCreateEffectMessage", 0);
            Assert.True(Playing(AudioIDType.LightingTuJin));
            // This overload sends no argument, and the StartAction entry, Jump, plays.
            fighter.SendMessage("OnStartActionMessage", SendMessageOptions.DontRequireReceiver);
            Assert.True(Playing(AudioIDType.Jump));

            // Once its one-shot ends the sound's source is switched off until the next play.
            Engine.Run(70);
            Assert.False(AudioManager.audioDic[AudioIDType.Jump].GetComponent<AudioSource>().enabled);
            // Another id still plays after the jump source has been disabled.
            AudioManager.Instance.Play(AudioIDType.Block);
            Assert.True(Playing(AudioIDType.Block));
            Assert.Empty(Engine.Errors);

            // Each bad id, None and the undefined 999, logs one error, so the count becomes 2
            // after the empty check above.
            AudioManager.Instance.Play(AudioIDType.None);
            AudioManager.Instance.Play((AudioIDType)999);
            Assert.Equal(2, Engine.Errors.Count);
        }
    }
}
