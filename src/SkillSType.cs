/// <summary>
/// 技能S类型
/// </summary>
public enum SkillSAnimType
{
    // 整体ScreenShotCaptureCamera画面
    DarkAndLight = 0,

    // shake相机
    Camera = 1,
}

/// <summary>
/// 技能S运行状态
/// </summary>
public enum SkillSStateType
{
    // 未开始
    None = 0,

    // 开始
    Update = 1,

    // 结束阶段
    End = 2,

    // 特异点 结束处理完成阶段
    Over = 3,
}
