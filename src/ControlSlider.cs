/*
 * Binds one slider row of the pinch view to a numeric setting. RefreshUI loads a PinchItem and the
 * owning BWUIPinchView, and the slider's 0–1 position stands for 0–100. Each change is reported
 * back through pinchChange with the item's id and type, and the side button puts the slider back
 * at the item's default.
 */
using UnityEngine;

public class ControlSlider : BWUIBase
{
    //======Data Reference=======

    //======UI Reference=======
    protected UILabel namelb;
    protected UIButton dfButton;
    protected UILabel ctValue;
    protected UISlider ctSlider;
    private int id;
    private int type;
    private float defaultVaule;
    private BWUIPinchView PinchRoot;

    //======Logic==========
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// 搜寻所有组件
    /// </summary>
    protected override void FindUI()
    {
        base.FindUI();
        namelb = transform.Find("Labelname").GetComponent<UILabel>();
        dfButton = transform.Find("DiffButton").GetComponent<UIButton>();
        ctValue = transform.Find("Label").GetComponent<UILabel>();
        ctSlider = GetComponent<UISlider>();
    }

    /// <summary>
    /// 注册事件监听
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        dfButton.onClick.Add(new EventDelegate(OndfButtonClick));
        ctSlider.onChange.Add(new EventDelegate(OnSlideChange));
    }

    /// <summary>
    /// 取消事件监听
    /// </summary>
    protected override void CancelEvent()
    {
        base.CancelEvent();
        dfButton.onClick.Clear();
        ctSlider.onChange.Clear();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI(PinchItem pinchdata, BWUIPinchView PinchRt)
    {
        id = pinchdata.id;
        type = pinchdata.type;
        defaultVaule = pinchdata.defaultVaule;
        PinchRoot = PinchRt;
        namelb.text = pinchdata.name;
        // PinchRoot is assigned before the slider value, so any change event this assignment
        // raises already has a target. A stored value of 35 becomes a slider position of 0.35.
        ctSlider.value = pinchdata.Vaule * 0.01f;
    }

    //===========功能函数===========
    private void OndfButtonClick()
    {
        // The default is also stored on the 0–100 scale, so it is converted the same way as in
        // RefreshUI.
        ctSlider.value = defaultVaule * 0.01f;
    }
    private void OnSlideChange()
    {
        // The label rounds to a whole number, but pinchChange gets the unrounded value: a position
        // of 0.357 shows "36" and sends 35.7.
        ctValue.text = (ctSlider.value * 100).ToString("0");
        PinchRoot.pinchChange(id, ctSlider.value * 100, type);
    }
}
