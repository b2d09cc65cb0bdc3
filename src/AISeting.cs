using UnityEngine;

/// <summary>
/// AI 的部分配置信息参数
/// </summary>
public class AISeting
{
    /// <summary>
    /// IsDefault is taken as given here; it holds only while every value stays 0.
    /// </summary>
    public AISeting(int aiBehavior, int aiDefense, int aiQuickIdle, int aiAttack, int aiEnergy, int aiRage, int attackData, bool isDefault)
    {
        this.AiBehavior = aiBehavior;
        this.AiDefense = aiDefense;
        this.AiQuickIdle = aiQuickIdle;
        this.AiAttack = aiAttack;
        this.AiEnergy = aiEnergy;
        this.AiRage = aiRage;
        this.AttackData = attackData;
        this.IsDefault = isDefault;
    }

    /// <summary>
    /// 统一各个值为填入的值
    /// </summary>
    /// <param name="defultValue">值为0 则默认为0 ，值非0 ， 全部的值都等于defultValue</param>
    public AISeting(int defultValue)
    {
        this.AiBehavior = defultValue;
        this.AiDefense = defultValue;
        this.AiQuickIdle = defultValue;
        this.AiAttack = defultValue;
        this.AiEnergy = defultValue;
        this.AiRage = defultValue;
        this.AttackData = defultValue;
        // For a non-zero value IsDefault stays at its false default.
        if (defultValue==0)
        {
            IsDefault = true;
        }
    }

    /// <summary>
    /// AI 行为
    /// </summary>
    private int aiBehavior;
    public int AiBehavior
    {
        get
        {
            return aiBehavior;
        }

        set
        {
            aiBehavior = value;
        }
    }

    /// <summary>
    /// AI 防御
    /// </summary>
    private int aiDefense;
    public int AiDefense
    {
        get
        {
            return aiDefense;
        }

        set
        {
            aiDefense = value;
        }
    }

    /// <summary>
    /// AI 快起
    /// </summary>
    private int aiQuickIdle;
    public int AiQuickIdle
    {
        get
        {
            return aiQuickIdle;
        }

        set
        {
            aiQuickIdle = value;
        }
    }


    /// <summary>
    /// AI 攻击
    /// </summary>
    private int aiAttack;
    public int AiAttack
    {
        get
        {
            return aiAttack;
        }

        set
        {
            aiAttack = value;
        }
    }

    /// <summary>
    /// AI 能量
    /// </summary>
    private int aiEnergy;
    public int AiEnergy
    {
        get
        {
            return aiEnergy;
        }

        set
        {
            aiEnergy = value;
        }
    }

    /// <summary>
    /// AI 怒气
    /// </summary>
    private int aiRage;
    public int AiRage
    {
        get
        {
            return aiRage;
        }

        set
        {
            aiRage = value;
        }
    }

    /// <summary>
    /// AI攻击数值
    /// </summary>
    private int attackData;
    public int AttackData
    {
        get
        {
            return attackData;
        }

        set
        {
            attackData = value;
        }
    }

    /// <summary>
    /// 是否是全部默认 0
    /// </summary>
    private bool isDefault;
    /// <summary>
    /// TestModeAI checks this flag first and skips every other setting while it is true.
    /// </summary>
    public bool IsDefault
    {
        get
        {
            return isDefault && aiBehavior == 0 && aiDefense == 0 && aiQuickIdle == 0 && aiAttack == 0 && aiEnergy == 0 && aiRage == 0 && attackData == 0;
        }

        set
        {
            isDefault = value;
        }
    }
}
