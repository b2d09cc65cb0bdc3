/*
 * Passes the link under a click on this label to the parent's RichTextProcessing. The component is
 * cached after its first lookup, and clicks are ignored while the parent has none.
 */
using UnityEngine;

/// <summary>
/// 点击文本事件
/// </summary>
public class RichTextClickEvent : MonoBehaviour
{
    //超链接信息类
    private RichTextProcessing processing;

    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnClick()
    {
        UILabel lbl = GetComponent<UILabel>();
        string url = lbl.GetUrlAtPosition(UICamera.lastHit.point);

        if (processing == null)
        {
            processing = transform.parent.GetComponent<RichTextProcessing>();
        }

        //处理为空，退出
        if (processing == null)
        {
            return;
        }

        processing.ClickHyperLinks(url);
    }
}
