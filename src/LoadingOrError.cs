/*
 * Creates, shows and dismisses the game's pop-up UI from NGUI prefabs loaded from Resources and
 * placed under the scene object named TipsContainer. The widgets are a loading overlay, a fading
 * top banner, a queued message box, task and decline dialogs, OK/Cancel choice boxes (one of them
 * with a password field), a two-slot stack of moving tips, a task-complete banner and a click
 * marker. Each widget is cached in a static field. The loading overlay, top banner, message box
 * and task tip are built once and then hidden and reactivated, while the choice box, decline tip
 * and task-complete banner are destroyed on close and rebuilt on the next call. Dialogs share one
 * callback slot, RunAction: each Show method overwrites or clears it, and the OK and
 * tween-completion handlers invoke it. Two pure helpers at the end map a level to a star band and
 * fold a new star result into a running score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载及错误处理工具
/// </summary>
public static class LoadingOrError
{
    private static GameObject loading;             //Loading界面
    /// <summary>
    /// Some Show methods re-read TipsContainer into this field. ShowMessageBox with an action or
    /// atlas, ShowTaskTip, ShowRequestAgainst and ShowTaskCompleteTip instead use whatever an
    /// earlier call left here, then set the new widget's parent explicitly.
    /// </summary>
    private static GameObject parent;              //总父类

    private static GameObject topTip;              //顶部提示
    /// <summary>
    /// Fade tween of the top banner, fetched again from topTip on every ShowTopTip.
    /// </summary>
    private static TweenAlpha topTipAlpha;

    private static GameObject messageBox;          //消息提示框
    /// <summary>
    /// FIFO of messages from AddMessageBox. Index 0 is the message on screen, and only
    /// ClickMessageBoxButton removes it.
    /// </summary>
    private static List<string> messageBoxInfoList = new List<string>();
    /// <summary>
    /// Only AddMessageBox sets this and nothing in this class resets it, so once anything has been
    /// queued, every later OK click on the message box runs the dequeue check.
    /// </summary>
    private static bool isQueue = false;

    private static GameObject choiceBox;           //选择提示框

    private static GameObject taskTip;             //任务提示

    private static GameObject requestAgainsTip;    //辞谢提示

    private static GameObject taskCompleteTip;     //任务完成提示
    /// <summary>
    /// Scale tween on the banner's Sprite child; taskCompleteTweenAlpha is the fade added to the
    /// banner root after that scale ends.
    /// </summary>
    private static TweenScale taskCompleteTweenScale;
    private static TweenAlpha taskCompleteTweenAlpha;

    /// <summary>
    /// dynamicTopTip1 is created under the anchor Transform2 and dynamicTopTip2 under Transform1;
    /// DynamicTopTipUI picks a free slot by the child counts of those anchors.
    /// </summary>
    private static GameObject dynamicTopTip1;      //动态提示
    private static GameObject dynamicTopTip2;
    private static TweenAlpha dynamicTopTip1Alpha;
    private static TweenAlpha dynamicTopTip2Alpha;
    private static TweenTransform dynamicTopTip1Transform;
    private static TweenTransform dynamicTopTip2Transform;
    /// <summary>
    /// The DynamicTopTip container holding the anchors Transform1, Transform2 and Transform3.
    /// </summary>
    private static GameObject dynamicTip;

    /// <summary>
    /// Holds only the most recently created click marker; earlier markers from ShowClickEffect are
    /// no longer referenced.
    /// </summary>
    private static GameObject clickButton;         //点击按钮

    /// <summary>
    /// One callback slot shared by the message box, task tip, choice boxes, decline tip and
    /// task-complete banner, so opening one dialog while another is up replaces or clears the
    /// earlier dialog's callback.
    /// </summary>
    private static Action RunAction
    {
        set { runAction = value; }
        get { return runAction; }
    }
    private static Action runAction = null;

    /// <summary>
    /// 显示加载界面
    /// </summary>
    public static void ShowLoading()
    {
        // Refreshed on every call so that a first-time build attaches the overlay to the
        // TipsContainer in the current scene.
        parent = GameObject.Find("TipsContainer");
        if (loading == null)
        {
            loading = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/Loading"));
        }
        else
        {
            loading.SetActive(true);
        }
    }

    /// <summary>
    /// 销毁加载界面
    /// </summary>
    public static void DestoryLoading()
    {
        // Only hides the overlay; the next ShowLoading reactivates the same instance.
        if (loading != null)
        {
            loading.SetActive(false);
        }
    }

    /// <summary>
    /// 顶部提示
    /// </summary>
    /// <param name="message"></param>
    public static void ShowTopTip(string message)
    {
        parent = GameObject.Find("TipsContainer").gameObject;
        if (topTip == null)
        {
            topTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/TopTip"));
            // The fixed local offset, rotation and scale are applied only when the banner is first
            // built; a reused banner keeps its transform.
            topTip.transform.localPosition = new Vector3(25f, 254f, 31f);
            topTip.transform.localRotation = Quaternion.identity;
            topTip.transform.localScale = Vector3.one;
        }
        else
        {
            topTip.SetActive(true);
        }

        // The text is replaced on every call, whether the banner is new or reused.
        topTip.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        topTipAlpha = topTip.GetComponent<TweenAlpha>();
        // The 2 s delay keeps the banner fully visible before the fade starts; when the fade ends,
        // TopTipAlphaOver hides it.
        topTipAlpha.delay = 2f;
        topTipAlpha.enabled = true;
        topTipAlpha.PlayForward();
        EventDelegate.Add(topTipAlpha.onFinished, TopTipAlphaOver);
    }

    private static void TopTipAlphaOver()
    {
        // Rewinding to the start values makes the next ShowTopTip begin from the initial alpha
        // rather than the faded end state.
        topTipAlpha.ResetToBeginning();
        topTipAlpha.enabled = false;
        topTip.SetActive(false);
    }

    /// <summary>
    /// 添加消息提示框排队显示
    /// </summary>
    /// <param name="message"></param>
    public static void AddMessageBox(string message)
    {
        // Example: with "a" on screen, AddMessageBox("b") makes the list [a, b] and shows "a"
        // again; "b" appears only after OK removes "a".
        messageBoxInfoList.Add(message);
        isQueue = true;
        // Shows the head of the queue, not the message just added.
        ShowMessageBox(messageBoxInfoList[0]);
    }

    /// <summary>
    /// 显示消息提示框
    /// </summary>
    /// <param name="message"></param>
    public static void ShowMessageBox(string message)
    {
        parent = GameObject.Find("TipsContainer").gameObject;
        if (messageBox == null)
        {
            messageBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/MessageBox"));
            messageBox.name = "MessageBox";
            messageBox.transform.localPosition = Vector3.zero;
            messageBox.transform.localScale = Vector3.one;
        }
        else
        {
            messageBox.SetActive(true);
        }

        // Clears the shared callback, so OK on this box runs nothing; this also drops an action
        // stored by any other open dialog.
        if (RunAction != null) RunAction = null;

        messageBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        UIEventListener.Get(messageBox.transform.Find("OKButton").gameObject).onClick = ClickMessageBoxButton;
    }

    /// <summary>
    /// 显示消息提示框
    /// </summary>
    /// <param name="message"></param>
    /// <param name="action"></param>
    public static void ShowMessageBox(string message, Action action)
    {
        // Unlike the one-argument overload, this one does not refresh parent, and the box is moved
        // under TipsContainer right after it is built.
        if (messageBox == null)
        {
            messageBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/MessageBox"));
            messageBox.name = "MessageBox";
            messageBox.transform.parent = GameObject.Find("TipsContainer").transform;
            messageBox.transform.localPosition = Vector3.zero;
            messageBox.transform.localScale = Vector3.one;
        }
        else
        {
            messageBox.SetActive(true);
        }

        if (RunAction != null) RunAction = null;
        // ClickMessageBoxButton calls this when OK is pressed.
        RunAction = action;

        messageBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        UIEventListener.Get(messageBox.transform.Find("OKButton").gameObject).onClick = ClickMessageBoxButton;
    }

    /// <summary>
    /// Renders the message as rich text with the given atlases through a RichTextProcessing
    /// coroutine, and stores no callback.
    /// </summary>
    public static void ShowMessageBox(string message, UIAtlas[] atlas)
    {
        if (messageBox == null)
        {
            messageBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/MessageBox"));
            messageBox.name = "MessageBox";
            messageBox.transform.parent = GameObject.Find("TipsContainer").transform;
            messageBox.transform.localPosition = Vector3.zero;
            messageBox.transform.localScale = Vector3.one;
        }
        else
        {
            messageBox.SetActive(true);
        }

        if (RunAction != null) RunAction = null;

        Transform contentLabel = messageBox.transform.Find("ContentLabel");
        RichTextProcessing tip = contentLabel.GetComponent<RichTextProcessing>();
        // Added to the label the first time, then kept and reused.
        if (tip == null)
            tip = contentLabel.gameObject.AddComponent<RichTextProcessing>();

        // While a previous write is still running, the box has already been activated and
        // RunAction cleared, but the text and OK handler are left as they were.
        if (tip.IsWriting()) return;
        // The coroutine is hosted by the label's own component, so it is tied to that GameObject's
        // lifetime.
        tip.StartCoroutine(tip.ShowStr(message, atlas));

        UIEventListener.Get(messageBox.transform.Find("OKButton").gameObject).onClick = ClickMessageBoxButton;
    }

    /// <summary>
    /// 消息提示框按钮事件
    /// </summary>
    /// <param name="go"></param>
    public static void ClickMessageBoxButton(GameObject go = null)
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // The callback runs before the box hides and before the next queued message shows; that
        // ShowMessageBox(string) call then clears RunAction, so a callback never carries over to
        // queued messages.
        if (RunAction != null)
            RunAction();

        // A box carrying a TweenScale component is left active here.
        if (messageBox.GetComponent<TweenScale>() == null)
        {
            messageBox.SetActive(false);
        }

        // The head is removed only when the label currently shows exactly Localization.Get of the
        // head entry. Example: queue [k1, k2] with the label equal to Localization.Get(k1) leaves
        // [k2] and shows k2; on a mismatch the queue is untouched and the box stays hidden.
        if (messageBoxInfoList.Count >= 1 && isQueue && messageBox.transform.Find("ContentLabel").GetComponent<UILabel>().text == Localization.Get(messageBoxInfoList[0]))
        {
            messageBoxInfoList.RemoveAt(0);
            if (messageBoxInfoList.Count >= 1)
            {
                ShowMessageBox(messageBoxInfoList[0]);
            }
        }
    }

    #region 任务弹窗
    /// <summary>
    /// 显示任务提示框
    /// </summary>
    /// <param name="message"></param>
    /// <param name="rewardTip"></param>
    /// <param name="reward"></param>
    /// <param name="action"></param>
    public static void ShowTaskTip(string message, string rewardTip, string reward, Action action)
    {
        if (taskTip == null)
        {
            taskTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/TaskTip"));
            taskTip.name = "TaskTip";
            taskTip.transform.parent = GameObject.Find("TipsContainer").transform;
            taskTip.transform.localPosition = Vector3.zero;
            taskTip.transform.localScale = Vector3.one;
        }
        else
        {
            taskTip.SetActive(true);
        }

        if (RunAction != null) RunAction = null;
        RunAction = action;

        // Appends the localized msg060 text directly after the message, with no separator.
        taskTip.transform.Find("ContentLabel").GetComponent<UILabel>().text = string.Format("{0}{1}", message, Localization.Get("msg060"));
        // rewardTip is a sprite name and reward is shown as given, without localization.
        taskTip.transform.Find("RewardTip").GetComponent<UISprite>().spriteName = rewardTip;
        taskTip.transform.Find("Reward").GetComponent<UILabel>().text = reward;
        UIEventListener.Get(taskTip.transform.Find("OKButton").gameObject).onClick = ClickTaskTipButton;
    }

    /// <summary>
    /// 任务提示框按钮事件
    /// </summary>
    /// <param name="go"></param>
    static void ClickTaskTipButton(GameObject go = null)
    {
        // Runs the stored action first, then hides the tip; the instance is kept for reuse.
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        if (RunAction != null)
            RunAction();

        taskTip.SetActive(false);
    }
    #endregion

    #region 选择弹窗
    /// <summary>
    /// 显示选择提示框
    /// </summary>
    /// <param name="message"></param>
    public static void ShowChoiceBoxTip(string message)
    {
        // There is no reactivation branch because OK and Cancel destroy the box; Unity's == null
        // is true for a destroyed object, so the next call builds a new one.
        parent = GameObject.Find("TipsContainer");
        if (choiceBox == null)
        {
            choiceBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/ChoiceBox"));
            choiceBox.transform.parent = GameObject.Find("TipsContainer").transform;
            choiceBox.transform.localPosition = Vector3.zero;
            choiceBox.transform.localScale = Vector3.one;
        }

        // Clears the shared callback, so OK on this variant only closes the box.
        if (RunAction != null) RunAction = null;

        choiceBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        UIEventListener.Get(choiceBox.transform.Find("OKButton").gameObject).onClick = ClickChoiceBoxOkButton;
        UIEventListener.Get(choiceBox.transform.Find("CancelButton").gameObject).onClick = ClickChoiceBoxCancelButton;
    }

    /// <summary>
    /// 显示选择提示框
    /// </summary>
    /// <param name="message"></param>
    /// <param name="action"></param>
    public static void ShowChoiceBoxTip(string message, Action action)
    {
        parent = GameObject.Find("TipsContainer");
        if (choiceBox == null)
        {
            choiceBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/ChoiceBox"));
            choiceBox.name = "ChoiceBox";
            choiceBox.transform.parent = GameObject.Find("TipsContainer").transform;
            choiceBox.transform.localPosition = Vector3.zero;
            choiceBox.transform.localScale = Vector3.one;
        }

        if (RunAction != null) RunAction = null;
        RunAction = action;

        choiceBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        UIEventListener.Get(choiceBox.transform.Find("OKButton").gameObject).onClick = ClickChoiceBoxOkButton;
        UIEventListener.Get(choiceBox.transform.Find("CancelButton").gameObject).onClick = ClickChoiceBoxCancelButton;
    }

    /// <summary>
    /// okmsg and cancelmsg are shown as given, without localization, and stay on the buttons of
    /// this instance until it is destroyed.
    /// </summary>
    public static void ShowChoiceBoxTip(string message, Action action, string okmsg, string cancelmsg)
    {
        parent = GameObject.Find("TipsContainer");
        if (choiceBox == null)
        {
            choiceBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/ChoiceBox"));
            choiceBox.name = "ChoiceBox";
            choiceBox.transform.parent = GameObject.Find("TipsContainer").transform;
            choiceBox.transform.localPosition = Vector3.zero;
            choiceBox.transform.localScale = Vector3.one;
        }

        if (RunAction != null) RunAction = null;
        RunAction = action;

        choiceBox.transform.Find("ContentLabel").GetComponent<UILabel>().text = message;
        choiceBox.transform.Find("OKButton/Label").GetComponent<UILabel>().text = okmsg;
        choiceBox.transform.Find("CancelButton/Label").GetComponent<UILabel>().text = cancelmsg;

        UIEventListener.Get(choiceBox.transform.Find("OKButton").gameObject).onClick = ClickChoiceBoxOkButton;
        UIEventListener.Get(choiceBox.transform.Find("CancelButton").gameObject).onClick = ClickChoiceBoxCancelButton;
    }

    /// <summary>
    /// Rich-text variant with a remaining-count label; action runs on OK.
    /// </summary>
    public static void ShowChoiceBoxTip(string message, string taskRestCount, UIAtlas[] atlas, Action action)
    {
        parent = GameObject.Find("TipsContainer");
        if (choiceBox == null)
        {
            choiceBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/ChoiceBox"));
            choiceBox.transform.parent = GameObject.Find("TipsContainer").transform;
            choiceBox.transform.localPosition = Vector3.zero;
            choiceBox.transform.localScale = Vector3.one;
        }

        if (RunAction != null) RunAction = null;
        RunAction = action;

        Transform message_trans = choiceBox.transform.Find("ContentLabel");
        RichTextProcessing message_label = message_trans.GetComponent<RichTextProcessing>();
        if (message_label == null)
        {
            message_label = message_trans.gameObject.AddComponent<RichTextProcessing>();
        }

        // If a write is still running, the new action has already been stored, but the text,
        // RestCount and button handlers stay unchanged.
        if (message_label.IsWriting()) return;
        message_label.StartCoroutine(message_label.ShowStr(message, atlas));

        choiceBox.transform.Find("RestCount").GetComponent<UILabel>().text = taskRestCount;

        UIEventListener.Get(choiceBox.transform.Find("OKButton").gameObject).onClick = ClickChoiceBoxOkButton;
        UIEventListener.Get(choiceBox.transform.Find("CancelButton").gameObject).onClick = ClickChoiceBoxCancelButton;
    }
    /// <summary>
    /// This dialog shares the choiceBox field with the other choice dialogs. The password prefab is
    /// loaded when that field is empty or holds a box without a password input.
    /// </summary>
    public static void ShowChicePasswordBoxTip(Action action)
    {
        parent = GameObject.Find("TipsContainer");
        if (choiceBox == null || choiceBox.transform.Find("PasswordInput") == null)
        {
            if (choiceBox != null) NGUITools.Destroy(choiceBox);
            choiceBox = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/PasswordChoiceBox"));
            choiceBox.transform.parent = GameObject.Find("TipsContainer").transform;
            choiceBox.transform.localPosition = Vector3.zero;
            choiceBox.transform.localScale = Vector3.one;
        }
        if (RunAction != null) RunAction = null;
        RunAction = action;

        // Refreshed on every call because the box may have just been rebuilt.
        input = choiceBox.transform.Find("PasswordInput").GetComponent<UIInput>();
        UIEventListener.Get(choiceBox.transform.Find("OKButton").gameObject).onClick = ClickChoiceBoxOkButton;
        UIEventListener.Get(choiceBox.transform.Find("CancelButton").gameObject).onClick = ClickChoiceBoxCancelButton;
    }
    static UIInput input;

    /// <summary>
    /// 选择提示框OK按钮事件
    /// </summary>
    /// <param name="go"></param>
    private static void ClickChoiceBoxOkButton(GameObject go = null)
    {
        // The shared field is cleared before the action runs, so a dialog the action opens builds a
        // fresh box; this one is destroyed after.
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        GameObject box = choiceBox;
        choiceBox = null;
        // RunAction is not cleared after it runs, so it stays in the shared slot until the next
        // Show call replaces or clears it.
        if (RunAction != null)
            RunAction();

        NGUITools.Destroy(box.gameObject);
    }

    /// <summary>
    /// 选择提示框Cancel按钮事件
    /// </summary>
    /// <param name="go"></param>
    public static void ClickChoiceBoxCancelButton(GameObject go = null)
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // Cancel discards the callback without running it; since the slot is shared, this also
        // drops an action stored by any other open dialog.
        if (RunAction != null)
            RunAction = null;

        // The field still points at the destroyed object, which Unity's null comparison treats as
        // null, so the next Show call rebuilds the box.
        NGUITools.Destroy(choiceBox.gameObject);
    }
    #endregion

    #region 动态提示框
    /// <summary>
    /// 动态提示框
    /// </summary>
    /// <param name="tipsContent"></param>
    public static void DynamicTopTipUI(string tipsContent)
    {

        // The container is found by path on every call and created only when it is absent.
        if (GameObject.Find("TipsContainer/DynamicTopTip") == null)
        {
            dynamicTip = NGUITools.AddChild(GameObject.Find("TipsContainer"), Resources.Load<GameObject>("UI/UITip/DynamicTopTip"));
        }
        else
        {
            dynamicTip = GameObject.Find("TipsContainer/DynamicTopTip");
        }

        // Slot choice: an empty Transform2 takes the new tip directly. If Transform2 is occupied
        // and Transform1 empty, the old tip slides toward Transform3 and the new one enters under
        // Transform1. With both occupied, the message is dropped.
        if (dynamicTip.transform.Find("Transform2").childCount == 0)
        {
            dynamicTopTip1 = NGUITools.AddChild(dynamicTip.transform.Find("Transform2").gameObject, Resources.Load<GameObject>("UI/UITip/TopTip"));
            dynamicTopTip1.name = "dynamicTopTip1";
            dynamicTopTip1.transform.Find("ContentLabel").GetComponent<UILabel>().text = tipsContent;
            dynamicTopTip1Alpha = dynamicTopTip1.GetComponent<TweenAlpha>();
            dynamicTopTip1Alpha.enabled = true;
            dynamicTopTip1Alpha.delay = 2f;
            // The first tip's fade starts by enabling the tween, after a 2 s hold; Alpha1Over
            // destroys it when the fade ends.
            EventDelegate.Add(dynamicTopTip1Alpha.onFinished, Alpha1Over);
        }
        else if (dynamicTip.transform.Find("Transform2").childCount != 0 && dynamicTip.transform.Find("Transform1").childCount == 0)
        {
            // Only the position animates toward Transform3; the tip stays a child of Transform2 in
            // the hierarchy.
            dynamicTopTip1Transform = dynamicTopTip1.AddComponent<TweenTransform>();
            dynamicTopTip1Transform.to = GameObject.Find("TipsContainer/DynamicTopTip/Transform3").transform;

            dynamicTopTip2 = NGUITools.AddChild(dynamicTip.transform.Find("Transform1").gameObject, Resources.Load<GameObject>("UI/UITip/TopTip"));
            dynamicTopTip2.name = "dynamicTopTip2";
            dynamicTopTip2.transform.Find("ContentLabel").GetComponent<UILabel>().text = tipsContent;
            dynamicTopTip2Alpha = dynamicTopTip2.GetComponent<TweenAlpha>();
            dynamicTopTip2Alpha.enabled = true;
            dynamicTopTip2Alpha.delay = 2f;
            // The second tip's fade is started explicitly, and its TweenTransform moves it toward
            // Transform2 while it stays a child of Transform1.
            dynamicTopTip2Alpha.PlayForward();
            EventDelegate.Add(dynamicTopTip2Alpha.onFinished, Alpha2Over);
            dynamicTopTip2Transform = dynamicTopTip2.AddComponent<TweenTransform>();
            dynamicTopTip2Transform.to = GameObject.Find("TipsContainer/DynamicTopTip/Transform2").transform;
        }

    }

    /// <summary>
    /// Destroying the first tip empties Transform2, which lets the next message take the first
    /// branch again.
    /// </summary>
    private static void Alpha1Over()
    {
        NGUITools.Destroy(dynamicTopTip1);
    }

    private static void Alpha2Over()
    {
        // Once the second tip is destroyed, Transform1 is empty again.
        NGUITools.Destroy(dynamicTopTip2);
    }

    /// <summary>
    /// Restarts the second tip's fade and moves it under Transform2 in the hierarchy, leaving
    /// Transform1 empty and clearing the field.
    /// </summary>
    private static void TransformOver()
    {
        dynamicTopTip2Alpha = dynamicTopTip2.GetComponent<TweenAlpha>();
        dynamicTopTip2Alpha.enabled = true;
        dynamicTopTip2Alpha.delay = 2f;
        dynamicTopTip2Alpha.PlayForward();
        EventDelegate.Add(dynamicTopTip2Alpha.onFinished, Alpha2Over);
        dynamicTopTip2.transform.SetParent(dynamicTip.transform.Find("Transform2"));
        dynamicTopTip2 = null;
    }
    #endregion

    #region 点击按钮控制
    public static void ShowClickEffect(Transform trans)
    {
        // Each call adds a new marker at the local origin of trans.
        clickButton = NGUITools.AddChild(trans.gameObject, Resources.Load<GameObject>("UI/UIGuide/Click"));
        clickButton.transform.localPosition = Vector3.zero;
    }

    public static void DestoryClickEffect()
    {
        // Destroys only the marker held in clickButton.
        NGUITools.Destroy(clickButton);
    }
    #endregion

    #region 辞谢邀请提示
    /// <summary>
    /// 显示辞谢提示框
    /// </summary>
    /// <param name="message"></param>
    public static void ShowRequestAgainst(string message)
    {
        if (requestAgainsTip == null)
        {
            // Built under the cached parent and then moved under TipsContainer.
            requestAgainsTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/RequestAgains"));
            requestAgainsTip.name = "RequestAgainst";
            requestAgainsTip.transform.parent = GameObject.Find("TipsContainer").transform;
            requestAgainsTip.transform.localPosition = Vector3.zero;
            requestAgainsTip.transform.localScale = Vector3.one;
        }
        else
        {
            requestAgainsTip.SetActive(true);
        }
        // Here the message is a localization key, unlike ShowMessageBox, which shows its text as
        // given.
        requestAgainsTip.transform.Find("ContentLabel").GetComponent<UILabel>().text = Localization.Get(message);
        UIEventListener.Get(requestAgainsTip.transform.Find("CancelButton").gameObject).onClick = ClickDecliningInvitationsButton;
    }

    /// <summary>
    /// 显示辞谢提示框
    /// </summary>
    /// <param name="message"></param>
    /// <param name="action"></param>
    public static void ShowRequestAgainst(string message, Action action)
    {
        if (requestAgainsTip == null)
        {
            requestAgainsTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/RequestAgains"));
            requestAgainsTip.name = "RequestAgainst";
            requestAgainsTip.transform.parent = GameObject.Find("TipsContainer").transform;
            requestAgainsTip.transform.localPosition = Vector3.zero;
            requestAgainsTip.transform.localScale = Vector3.one;
        }
        else
        {
            requestAgainsTip.SetActive(true);
        }

        if (RunAction != null) RunAction = null;
        // The action is stored in the shared slot, but the decline button's handler below does not
        // read RunAction.
        RunAction = action;

        requestAgainsTip.transform.Find("ContentLabel").GetComponent<UILabel>().text = Localization.Get(message);
        UIEventListener.Get(requestAgainsTip.transform.Find("CancelButton").gameObject).onClick = ClickDecliningInvitationsButton;
    }

    /// <summary>
    /// 辞谢提示框按钮事件
    /// </summary>
    /// <param name="go"></param>
    static void ClickDecliningInvitationsButton(GameObject go = null)
    {
        AudioControl.Instance.PlayUIAudio((int)AudioUIState.ButtonAudio1);
        // Destroys rather than hides the tip, so the next Show call rebuilds it. Any action left
        // in RunAction stays there until another dialog replaces or clears it.
        NGUITools.Destroy(requestAgainsTip);
    }
    #endregion

    #region 任务完成提示
    /// <summary>
    /// 显示任务提示
    /// </summary>
    /// <param name="message"></param>
    public static void ShowTaskCompleteTip(string message)
    {
        if (taskCompleteTip == null)
        {
            taskCompleteTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/TaskComplete"));
            taskCompleteTip.name = "TaskCompleteTip";
            // The banner is parented under TipsContainer/TaskCompleteTrans, not the container
            // root.
            taskCompleteTip.transform.parent = GameObject.Find("TipsContainer/TaskCompleteTrans").transform;
            taskCompleteTip.transform.localPosition = Vector3.zero;
            taskCompleteTip.transform.localScale = Vector3.one;
        }
        else
        {
            taskCompleteTip.SetActive(true);
        }

        // This overload clears RunAction, so no callback fires when the banner finishes.
        if (RunAction != null) RunAction = null;
        taskCompleteTip.transform.Find("TaskContent").GetComponent<UILabel>().text = Localization.Get(message);
        taskCompleteTweenScale = taskCompleteTip.transform.Find("Sprite").GetComponent<TweenScale>();
        // Clearing onFinished before adding the handler leaves exactly one TaskCompleteTweenOver
        // registered, even when the banner is reused.
        taskCompleteTweenScale.onFinished.Clear();
        taskCompleteTweenScale.enabled = true;
        taskCompleteTweenScale.delay = 0.2f;
        // The Sprite child is activated before the scale tween plays.
        taskCompleteTip.transform.Find("Sprite").gameObject.SetActive(true);
        taskCompleteTweenScale.PlayForward();
        EventDelegate.Add(taskCompleteTweenScale.onFinished, TaskCompleteTweenOver);
    }

    private static void TaskCompleteTweenOver()
    {
        // Adds a new fade to the banner root that goes from 1 to 0 over 0.2 s after a 2 s hold.
        // The banner therefore stays up for the 0.2 s scale delay, plus the prefab's scale
        // duration, plus 2.2 s.
        taskCompleteTweenAlpha = taskCompleteTip.AddComponent<TweenAlpha>();
        taskCompleteTweenAlpha.from = 1;
        taskCompleteTweenAlpha.to = 0;
        taskCompleteTweenAlpha.duration = 0.2f;
        taskCompleteTweenAlpha.delay = 2f;
        taskCompleteTweenAlpha.PlayForward();
        EventDelegate.Add(taskCompleteTweenAlpha.onFinished, TaskCompleteTweenAlphaOver);
    }

    private static void TaskCompleteTweenAlphaOver()
    {
        // The handler list is emptied before the banner that owns the tween is destroyed.
        taskCompleteTweenAlpha.onFinished.Clear();
        NGUITools.Destroy(taskCompleteTip);
        // Runs whatever the shared slot holds at this moment; if another dialog has replaced
        // RunAction in the meantime, that dialog's action runs instead.
        if (RunAction != null) RunAction();
    }

    /// <summary>
    /// 显示任务提示
    /// </summary>
    /// <param name="message"></param>
    public static void ShowTaskCompleteTip(string message, string rewardTip, string reward, Action action)
    {
        if (taskCompleteTip == null)
        {
            taskCompleteTip = NGUITools.AddChild(parent, Resources.Load<GameObject>("UI/UITip/TaskComplete"));
            taskCompleteTip.name = "TaskCompleteTip";
            taskCompleteTip.transform.parent = GameObject.Find("TipsContainer/TaskCompleteTrans").transform;
            taskCompleteTip.transform.localPosition = Vector3.zero;
            taskCompleteTip.transform.localScale = Vector3.one;
        }
        else
        {
            taskCompleteTip.SetActive(true);
        }

        if (RunAction != null) RunAction = null;
        // The action runs only after the banner has faded and been destroyed, in
        // TaskCompleteTweenAlphaOver.
        RunAction = action;

        taskCompleteTip.transform.Find("TaskContent").GetComponent<UILabel>().text = Localization.Get(message);
        // rewardTip is a sprite name and reward is shown as given, without localization.
        taskCompleteTip.transform.Find("RewardTip").GetComponent<UISprite>().spriteName = rewardTip;
        taskCompleteTip.transform.Find("Reward").GetComponent<UILabel>().text = reward;
        taskCompleteTweenScale = taskCompleteTip.transform.Find("Sprite").GetComponent<TweenScale>();
        taskCompleteTweenScale.onFinished.Clear();
        taskCompleteTweenScale.enabled = true;
        taskCompleteTweenScale.delay = 0.2f;
        taskCompleteTip.transform.Find("Sprite").gameObject.SetActive(true);
        taskCompleteTweenScale.PlayForward();
        EventDelegate.Add(taskCompleteTweenScale.onFinished, TaskCompleteTweenOver);
    }
    #endregion

    #region 评分系统
    /// <summary>
    /// 获得Star评分区间
    /// </summary>
    /// <param name="level"></param>
    public static int GetRoleGrading(int level)
    {
        // Levels fall into six-wide bands: 1–6 gives 0, 7–12 gives 1, and so on up to 31–36, which
        // gives 5; any level outside 1–36 also returns 0. For example, level 20 gives 3.
        int star = 0;

        if (level <= 6 && level >= 1)
        {
            star = 0;
            return star;
        }
        else if (level <= 12 && level >= 7)
        {
            star = 1;
            return star;
        }
        else if (level <= 18 && level >= 13)
        {
            star = 2;
            return star;
        }
        else if (level <= 24 && level >= 19)
        {
            star = 3;
            return star;
        }
        else if (level <= 30 && level >= 25)
        {
            star = 4;
            return star;
        }
        else if (level <= 36 && level >= 31)
        {
            star = 5;
            return star;
        }
        return star;
    }

    public static int GetRoleGradingStar(int newStar, int allstar, int allgame)
    {
        // A zero result leaves the running score unchanged.
        if (newStar == 0) return allstar;
        // Because 0.05 × 20 = 1, the result equals (allstar × (allgame − 1) + 20 × newStar) /
        // allgame, truncated. Example: allstar 60, allgame 4, newStar 3 gives 9 + 3 = 12, then 12
        // × 20 / 4 = 60. With allgame 1, the result is 20 × newStar.
        float newAllStar = (allstar * (allgame - 1) * 0.05f + newStar);
        return (int)((newAllStar * 20) / (allgame));
    }
    #endregion
}
