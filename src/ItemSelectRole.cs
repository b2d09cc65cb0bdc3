/*
 * Shows one role portrait in the selection list. RefreshUI looks up name + "1.png" in
 * PlayerSave.allTex2d, unlike the "0.png" key ItemDefeat uses, and leaves the texture unchanged
 * when no such key exists.
 */
using UnityEngine;

public class ItemSelectRole : BWUIBase
{
    //======Data Reference=======
    protected UITexture roleTexture;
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
    }

    //===========功能函数===========
    public void RefreshUI(string name)
    {
        roleName = name;
        if (PlayerSave.allTex2d.ContainsKey(name + "1.png"))
        {
            roleTexture.MainTexture = PlayerSave.allTex2d[name + "1.png"];
        }
    }
}
