using UnityEngine;

public class AudioControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the last AudioControl to wake is the one callers reach.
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

    public AudioSource audioSoure;

    void Awake()
    {
        // Needs an AudioSource on the same object. Without one, the volume line below throws.
        audioSoure = gameObject.GetComponent<AudioSource>();
        Instance = this;

        // The saved volume is on a 0–1000 scale. The default 500 times 0.001 gives 0.5.
        int soundVolume = PlayerSave.loadInt("effVolume",500);
        audioSoure.volume = 0.001f * soundVolume;
    }

    /// <summary>
    /// Codes 1–24 map to the clip fields in the order they are declared. Any other code plays
    /// nothing. PlayOneShot layers sounds, so a new sound does not cut off one already playing.
    /// </summary>
    public void PlayUIAudio(int buttonType)
    {
        switch (buttonType)
        {
            case 1:
                audioSoure.PlayOneShot(buttonAudio1);
                break;
            case 2:
                audioSoure.PlayOneShot(buttonAudio2);
                break;
            case 3:
                audioSoure.PlayOneShot(buttonAudio3);
                break;
            case 4:
                audioSoure.PlayOneShot(overShowPicAudio);
                break;
            case 5:
                audioSoure.PlayOneShot(vsPlayOverAudio);
                break;
            case 6:
                audioSoure.PlayOneShot(playVsPlayer);
                break;
            case 7:
                audioSoure.PlayOneShot(interfaceJump);
                break;
            case 8:
                audioSoure.PlayOneShot(chooseRole);
                break;
            case 9:
                audioSoure.PlayOneShot(checkpoint);
                break;
            case 10:
                audioSoure.PlayOneShot(sugerRuchang);
                break;
            case 11:
                audioSoure.PlayOneShot(noboosRuChang);
                break;
            case 12:
                audioSoure.PlayOneShot(gameStart);
                break;
            case 13:
                audioSoure.PlayOneShot(gameOver);
                break;
            case 14:
                audioSoure.PlayOneShot(timOver);
                break;
            case 15:
                audioSoure.PlayOneShot(playerDie);
                break;
            case 16:
                audioSoure.PlayOneShot(playerDie2);
                break;
            case 17:
                audioSoure.PlayOneShot(interfaceJump2);
                break;
            case 18:
                audioSoure.PlayOneShot(round);
                break;
            case 19:
                audioSoure.PlayOneShot(num);
                break;
            case 20:
                audioSoure.PlayOneShot(perfect);
                break;
            case 21:
                audioSoure.PlayOneShot(ko);
                break;
            case 22:
                audioSoure.PlayOneShot(win);
                break;
            case 23:
                audioSoure.PlayOneShot(lose);
                break;
            case 24:
                audioSoure.PlayOneShot(combo);
                break;
        }
    }

    /// <summary>
    /// PlayUIAudio codes by use; the numbers are those of AudioUIState.
    /// </summary>
    public enum Audio_UI
    {
        SmallClick = (int)AudioUIState.ButtonAudio2,
        ClassChange = (int)AudioUIState.ButtonAudio3,
        ChooseChange = (int)AudioUIState.ChooseRole,
    }
}
