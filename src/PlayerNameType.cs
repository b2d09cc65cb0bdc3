public enum PlayerType
{
    /// <summary>
    /// 本地
    /// </summary>
    Local,
    /// <summary>
    /// 电脑
    /// </summary>
    AI,
    /// <summary>
    /// 网络主机
    /// </summary>
    NetMain,
    /// <summary>
    /// 网络镜像
    /// </summary>
    NetMirror,
}

/// <summary>
/// None = 0, so an unset value means no fighter. The others count up from 1 in declaration order.
/// </summary>
public enum PlayerNameType
{
    // 没有这个人
    None = 0,

    //击剑女
    Claudia,

    //BOSS-女
    NvBoss,

    //浪漫女
    Suger,

    //电男
    Lighting,

    //舞女
    WuNiang,

    //不化骨
    BuHuaGu,

    //机械女
    JiXieNv,

    //醉拳男
    ZuiQuan,

    //鬼女
    GuiNv,

    //亚娜
    Yulya,
}
