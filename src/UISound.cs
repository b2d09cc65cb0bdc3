/// <summary>
/// PlayUIAudio codes used by BWUI; the numbers are those of AudioUIState.
/// </summary>
public enum UISound
{
    /// <summary> the main menu button sound </summary>
    Confirm = (int)AudioUIState.ButtonAudio1,
}
