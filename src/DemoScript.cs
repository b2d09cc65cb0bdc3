/*
 * Demonstrates RichTextProcessing on a sibling Label. Each click shows the next of a fixed set of
 * markup strings, wrapping back to the first after the last. Hyperlink clicks raised through
 * RichTextProcessing's static event are logged. Awake subscribes the handler and OnDestroy removes
 * it, so the static event keeps no reference to a destroyed instance.
 */
using UnityEngine;

/// <summary>
/// 演示脚本-点击文字
/// </summary>
public class DemoScript : MonoBehaviour
{
    //要显示的字符串
    private string[] DemoStr_;

    //图集
    public UIAtlas[] AtlasList_;

    //文字处理
    private RichTextProcessing ProcessingScript_;

    //索引
    private int Index_ = 0;

    private void Awake()
    {
        RichTextProcessing.EventOnClickHyperlinks += RichTextProcessing_EventOnClickHyperlinks;
    }


    private void OnDestroy()
    {
        RichTextProcessing.EventOnClickHyperlinks -= RichTextProcessing_EventOnClickHyperlinks;
    }

    /// <summary>
    /// 点击，显示下一段文本
    /// </summary>
    private void OnClick()
    {
        // The array is rebuilt on every click, so DemoStr_ stays null until the first click.
        DemoStr_ = new string[]
        {
            //纯文字，含图片
            "*#img=1#*测试第一行*#img=2#**#img=3#*测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试" +
             "*#img=2#*测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试测试" +
             "*#img=11#*试测试测试测试测试测试测试测试测试测试测试*#img=6#*试测试测试测试测试测试测试测试测试测试测试" +
             "测试测试测试测试测试测试测试测试测试测试测试测试测试测试",
            //文字加超链接
            "*#select=Google超链接,2,www.google.com#*",
            //文字加超链接
            "*#select=一半,2,www.baidu.com#",
            //超长文字超链接
            "*#select=超级长的物品超链接..超级长的物品超链接..超级长的物品超链接..超级长的物品超链接..超级长的物品超链接.." +
            "超级长的物品超链接..超级长的物品超链接..,0,1#*",
            //混合图片和超链接
            "*#img=1#*文字混合图片和超链接*#select=百度,2,www.baidu.com#*" +
            "*#img=1#*文字混合图片和超链接*#select=百度,2,www.baidu.com#*" +
            "*#img=1#*文字混合图片和超链接*#img=10#*" +
            "*#select=百度,2,www.baidu.com#*" +
            "*#img=1#*文字混合图片和超链接*#select=百度,2,www.baidu.com#*",
            //混合巨型图片和超长超链接
            " *#img=11#* 文字混合巨型图片和超长超链接 " +
            "*#select=Google超长超链接超长超链接超长超链接超长超链接超长超链接,2,www.google.com#* " +
            "*#img=11#* "
        };

        // The component is looked up on the sibling named Label and added when absent, so the
        // first click also works on a plain label.
        ProcessingScript_ = transform.parent.Find("Label").gameObject.GetComponent<RichTextProcessing>();
        //如果脚本为空，AddComponent RichTextProcessing
        if (ProcessingScript_ == null)
        {
            ProcessingScript_ = transform.parent.Find("Label").gameObject.AddComponent<RichTextProcessing>();
        }

        //正在写字，点击无效
        if (ProcessingScript_.IsWriting())
        {
            return;
        }

        // The index advances only after a string has started, so a click ignored while writing
        // skips nothing. With six strings the index runs 0 to 5, then wraps to 0.
        StartCoroutine(ProcessingScript_.ShowStr(DemoStr_[Index_], AtlasList_, true));
        //索引自加
        Index_ = Index_ >= DemoStr_.Length - 1 ? 0 : Index_ + 1;
    }

    /// <summary>
    /// 超链接点击事件
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    private void RichTextProcessing_EventOnClickHyperlinks(RichTextProcessing.HyperlinksType arg1, string arg2)
    {
        // Logs the hyperlink type and its string argument, joined by a comma.
        Debug.Log(arg1 + "," + arg2);
    }
}
