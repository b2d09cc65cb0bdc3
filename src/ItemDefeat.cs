/*
 * Shows one role portrait with an optional clear mark. RefreshUI looks up the role's texture under
 * name + "0.png" in PlayerSave.allTex2d and keeps the current texture when that key is missing.
 * The clear sprite is shown only when clear is true.
 */
using UnityEngine;

public class ItemDefeat : BWUIBase
{
    //======Data Reference=======
    protected UITexture roleTexture;
    protected UISprite clearsp;
    private string roleName;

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
        roleTexture = transform.Find("Texture").GetComponent<UITexture>();
        clearsp = transform.Find("clearSprite").GetComponent<UISprite>();
    }

    //===========功能函数===========
    public void RefreshUI(string name, bool clear)
    {
        roleName = name;

        if (PlayerSave.allTex2d.ContainsKey(name + "0.png"))
        {
            roleTexture.MainTexture = PlayerSave.allTex2d[name + "0.png"];
        }

        clearsp.enabled = clear;
    }
}
