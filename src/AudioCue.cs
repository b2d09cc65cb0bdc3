/// <summary>
/// PlayUIAudio codes passed uncast; the numbers are those of AudioUIState.
/// </summary>
public static class AudioCue
{
    public static class UIType
    {
        /// <summary> 选中效果: a tab is selected </summary>
        public const int xuanzhongxiaoguo = (int)AudioUIState.ButtonAudio3;
    }
}
