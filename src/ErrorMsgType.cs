using UnityEngine;

/// <summary>
/// Message display styles, given as int constants.
/// </summary>
public class ErrorMsgType
{

    /// <summary>
    /// 顶部飘字提示
    /// </summary>
    public const int TopTip = 1;

    /// <summary>
    /// 标准提示信息框
    /// </summary>
    public const int MessageBox = 2;

    /// <summary>
    /// 选择提示信息
    /// </summary>
    public const int ChoiceBox = 3;

    /// <summary>
    /// 动态信息提示
    /// </summary>
    public const int DynamicTopTip = 4;
}
