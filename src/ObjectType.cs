/// <summary>
/// 物体ID类型
/// </summary>
public enum ObjectType
{
    /// <summary>
    /// Value 0 is also default(ObjectType), so an unassigned field or array element of this type
    /// reads as ShouJi1 rather than as a separate "none" value; this first block runs without gaps
    /// from 0 to 21.
    /// </summary>
    ShouJi1 = 0,
    ShouJi2 = 1,
    ShouJi3 = 2,
    GeDang1 = 3,
    GeDang2 = 4,
    GeDang3 = 5,
    ShoujiA = 6,
    ChongJiBo = 7,
    YiFuPoSui = 8,
    DaoDiYanWu = 9,
    GhostFire = 10,
    JiaoBuYanWu = 11,
    WalkSmoke = 12,
    JumpBegin = 13,
    Jumpping = 14,
    JumpEnd = 15,
    SkillSEffect = 16,
    ZhaoHuo = 17,
    XiaoBiaoXue = 18,
    ZhuangQiang = 19,
    Lighting = 20,
    /// <summary>
    /// The shared entries end at 21 and the next block starts at 106, so values 22 through 105 have
    /// no name; casting one of them from int still succeeds but gives an unnamed ObjectType.
    /// </summary>
    EffectHitEffect = 21,

    //Claudia 100
    /// <summary>
    /// 升龙动能
    /// </summary>
    ClaudiaShengLong = 106,
    /// <summary>
    /// 水平多段旋踢动能碰撞
    /// </summary>
    ClaudiaSDuoDuanHuiXuan = 107,
    /// <summary>
    /// 下砸动能碰撞
    /// </summary>
    ClaudiaChuiDi = 108,
    /// <summary>
    /// 满场卷
    /// </summary>
    ClaudiaMaxLongJuan = 109,
    /// <summary>
    /// 掌法
    /// </summary>
    ClaudiaShuangHaoXiao = 110,
    /// <summary>
    /// 掌法满气
    /// </summary>
    ClaudiaShuangHaoDa = 111,
    /// <summary>
    /// 旋风腿
    /// </summary>
    ClaudiaXuanFengTui = 112,
    /// <summary>
    /// 小升龙Idle中特定Layer的animator动能碰撞传递
    /// </summary>
    ClaudiaSmallShengLong = 113,

    //NvBoss 200
    NvBossBo = 200,
    /// <summary>
    /// Every member carries an explicit number, so reordering or inserting lines never shifts
    /// existing values; a new entry needs an unused number, because C# accepts two names with the
    /// same value without complaint.
    /// </summary>
    NvBossFlower = 201,
    NvBossS = 202,
    NvBossQiu = 203,
    NvBossCatched = 204,
    NvBossQiuDestory = 205,
    NvBossZhong = 206,
    NvBossFa = 207,
    NvBossMaxTuoWei = 208,
    NvBossFengBaoZha = 209,
    NvBossWinQiu1 = 210,
    NvBossWinQiu2 = 211,
    NvBossWinQiuBao = 212,

    //Suger 300
    SugerDuiKongBanYuan = 300,
    SugerDuiKongJiaoGuang = 301,
    SugerDuiKongGuang = 302,
    SugerHuaChanYanWu = 303,
    /// <summary>
    /// 303 is followed by 306, leaving 304 and 305 unnamed, so Enum.IsDefined returns false for
    /// them even though a cast from int succeeds.
    /// </summary>
    SugerKongJiao = 306,
    SugerMax1 = 307,
    SugerMax2 = 308,
    SugerSXuLi = 309,
    SugerMaxLianTi = 310,
    SugerMaxXieChuai = 311,
    SugerSXuLi2 = 312,
    SugerSXuLi3 = 313,

    //Lighting 400
    LightingPunch3DianHua = 400,
    /// <summary>
    /// Values in this block rise by one from 400 to 424, so it holds 25 members.
    /// </summary>
    LightingCiLiQiu = 401,
    LightingCiLiQiuDestory = 402,
    LightingCharge = 403,
    LightingTuJin = 404,
    LightingChargeZhong = 405,
    LightingChargeDa = 406,
    LightingZengFu = 407,
    LightingLuoLei = 408,
    LightingCiLiQiu_Special = 409,
    LightingCiLiQiuDestory_Special = 410,
    LightingLuoLeiDianQiu = 411,
    LightingLuoLei_Special = 412,
    LightingShanXianBegin = 413,
    LightingShanXianOver = 414,
    LightingMax = 415,
    LightingSDangShenDian = 416,
    LightingSDangShenLuoLei = 417,
    LightingMaxShouDian = 418,
    LightingMaxCuanShouDian = 419,
    LightingMaxFeiDian = 420,
    LightingMaxBaoDian = 421,
    LightingWinTrail = 422,
    LightingFangshen = 423,
    LightingZhengFu = 424,

    //WuNiang 500
    WuNiangA2 = 500,
    WuNiangJumpPunch = 501,
    WuNiangKongJiao = 502,
    WuNiangSquatKick = 503,
    WuNiangDuiKong = 504,
    WuNiangBanDao = 505,
    WuNiangSShunSha = 506,
    WuNiangSDuiKong = 507,
    WuNiangPunch3 = 508,
    WuNiangMax = 509,
    WuNiangDaodizuijia = 510,
    WuNiangSShunSha2 = 511,
    WuNiangXiaJiao = 512,

    //BuHuaGu 600
    BuHuaGuPunch2 = 600,
    BuHuaGuPunch3 = 601,
    BuHuaGuSkill1 = 602,
    BuHuaGuSpecialSkill1 = 603,
    BuHuaGuSpecialSkill2 = 604,
    BuHuaGuDuoDuan1 = 605,
    BuHuaGuDuoDuan2 = 606,
    BuHuaGuDuoDuan3 = 607,
    BuHuaGuEnergySkil2 = 608,
    BuHuaGuEnergySkil2_1 = 609,
    BuHuaGuMax = 610,
    BuHuaGuBiaoXue = 611,
    BuHuaGuSFeiBiao1 = 612,
    BuHuaGuSFeiBiao2 = 613,
    BuHuaGuSFeiBiao3 = 614,
    BuHuaGuFeiBiaoBaoZha = 615,
    BuHuaGuWin = 616,
    BuHuaGuKong = 617,

    //JiXieNv 700
    JiXieNvSkill2_1 = 700,
    JiXieNvSkill2_2 = 701,
    JiXieNvSpecialSkill = 702,
    JiXieNvSkill1 = 703,
    JiXieNvSkill3 = 704,
    JiXieNvEnergySkill1 = 705,
    JiXieNvEnergySkill2 = 706,
    JiXieNvMax1 = 707,
    JiXieNvMax2 = 708,
    JiXieNvJumpSmook = 709,
    JiXieNvMax3 = 710,
    JiXieChongSmook = 711,
    JiXieShengLi = 712,
    /// <summary>
    /// Each block stays below the next block's base; this one ends at 713, well under the 800 that
    /// follows.
    /// </summary>
    JiXieNvChangJiao = 713,

    //ZuiQuan 800
    ZuiQuanPaDi = 800,

    //GuiNv 900
    GuiNvSkill1 = 900,
    /// <summary>
    /// The last block ends at 913, the largest value in the enum, which fits easily in the default
    /// int backing type.
    /// </summary>
    GuiNvSkill1_1 = 901,
    GuiNvSkill1_2 = 902,
    GuiNvSkill1_1BaoZha = 903,
    GuiNvSkill2 = 904,
    GuiNvESkill1 = 905,
    GuiNvTuJin = 906,
    GuiNvMax = 907,
    GuiNvIdle = 908,
    GuiNvKongTi = 909,
    GuiNvSpecialSkill = 910,
    GuiNvSkilltuowei = 911,
    GuiNvSkilltuowei2 = 912,
    GuiNvSquatPunch = 913,
}
