/*
 * Plays UI and match announcement clips through one AudioSource on this object, and exposes itself
 * as a static Instance. Awake sets the source volume from the saved effect volume. PlayUIAudio
 * maps an integer code from AudioUIState to one assigned clip and plays it as a one-shot, so clips
 * can overlap.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the last AudioControl to wake becomes the one that other code reaches.
    /// </summary>
    public static AudioControl Instance;

    public AudioClip buttonAudio1;
    public AudioClip buttonAudio2;
    public AudioClip buttonAudio3;
    public AudioClip overShowPicAudio;
    public AudioClip vsPlayOverAudio;
    public AudioClip playVsPlayer;
    public AudioClip interfaceJump;
    public AudioClip chooseRole;
    public AudioClip checkpoint;
    public AudioClip sugerRuchang;
    public AudioClip noboosRuChang;
    public AudioClip gameStart;
    public AudioClip gameOver;
    public AudioClip timOver;
    public AudioClip playerDie;
    public AudioClip playerDie2;
    public AudioClip interfaceJump2;
    public AudioClip round;
    public AudioClip num;
    public AudioClip perfect;
    public AudioClip ko;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip combo;

    /// <summary>
    /// Found on this GameObject in Awake.
    /// </summary>
    public AudioSource audioSoure;

    void Awake()
    {
        audioSoure = gameObject.GetComponent<AudioSource>();
        Instance = this;

        // The saved effVolume, or 500 when nothing is saved, is scaled by 0.001, so 500 gives
        // volume 0.5 and 1000 gives 1.0.
        int soundVolume = PlayerSave.loadInt("effVolume",500);
        audioSoure.volume = 0.001f * soundVolume;
    }

    public void PlayUIAudio(int buttonType)
    {
        // Codes are compared with AudioUIState values cast to int; a code with no matching case
        // plays nothing. PlayOneShot leaves the source's own clip untouched and lets several clips
        // sound at once.
        switch (buttonType)
        {
            case (int)AudioUIState.ButtonAudio1:
                audioSoure.PlayOneShot(buttonAudio1);
                break;
            case (int)AudioUIState.ButtonAudio2:
                audioSoure.PlayOneShot(buttonAudio2);
                break;
            case (int)AudioUIState.ButtonAudio3:
                audioSoure.PlayOneShot(buttonAudio3);
                break;
            case (int)AudioUIState.OverShowPicAudio:
                audioSoure.PlayOneShot(overShowPicAudio);
                break;
            case (int)AudioUIState.VsPlayOverAudio:
                audioSoure.PlayOneShot(vsPlayOverAudio);
                break;
            case (int)AudioUIState.PlayVsPlayer:
                audioSoure.PlayOneShot(playVsPlayer);
                break;
            case (int)AudioUIState.InterfaceJump:
                audioSoure.PlayOneShot(interfaceJump);
                break;
            case (int)AudioUIState.ChooseRole:
                audioSoure.PlayOneShot(chooseRole);
                break;
            case (int)AudioUIState.Checkpoint:
                audioSoure.PlayOneShot(checkpoint);
                break;
            case (int)AudioUIState.SugerRuChang:
                audioSoure.PlayOneShot(sugerRuchang);
                break;
            case (int)AudioUIState.NoBossRuChang:
                audioSoure.PlayOneShot(noboosRuChang);
                break;
            case (int)AudioUIState.GameStart:
                audioSoure.PlayOneShot(gameStart);
                break;
            case (int)AudioUIState.GameOver:
                audioSoure.PlayOneShot(gameOver);
                break;
            case (int)AudioUIState.TimeOver:
                audioSoure.PlayOneShot(timOver);
                break;
            case (int)AudioUIState.PlayerDie:
                audioSoure.PlayOneShot(playerDie);
                break;
            case (int)AudioUIState.PlayerDie2:
                audioSoure.PlayOneShot(playerDie2);
                break;
            case (int)AudioUIState.InterfaceJump2:
                audioSoure.PlayOneShot(interfaceJump2);
                break;
            case (int)AudioUIState.Round:
                audioSoure.PlayOneShot(round);
                break;
            case (int)AudioUIState.Num:
                audioSoure.PlayOneShot(num);
                break;
            case (int)AudioUIState.Perfect:
                audioSoure.PlayOneShot(perfect);
                break;
            case (int)AudioUIState.KO:
                audioSoure.PlayOneShot(ko);
                break;
            case (int)AudioUIState.YouWin:
                audioSoure.PlayOneShot(win);
                break;
            case (int)AudioUIState.YouLose:
                audioSoure.PlayOneShot(lose);
                break;
            case (int)AudioUIState.Combo:
                audioSoure.PlayOneShot(combo);
                break;
        }
    }

    /// <summary>
    /// PlayUIAudio codes by use; the numbers are those of AudioUIState.
    /// </summary>
    public enum Audio_UI
    {
        /// <summary>
        /// Each alias reuses an AudioUIState number. Passing (int)Audio_UI.SmallClick to
        /// PlayUIAudio plays buttonAudio2, ClassChange plays buttonAudio3, and ChooseChange plays
        /// chooseRole.
        /// </summary>
        SmallClick = (int)AudioUIState.ButtonAudio2,
        ClassChange = (int)AudioUIState.ButtonAudio3,
        ChooseChange = (int)AudioUIState.ChooseRole,
    }
}
