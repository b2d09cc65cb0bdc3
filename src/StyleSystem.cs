/*
 * Binds character material properties to colour choices and saves those choices. StyleItem pairs a
 * material with a texture property and a colour property and writes them to it. MatSystem builds
 * these items from server colour data for the face, eyelash, eyeball and body materials, and
 * builds one item per renderer for clothing. Chosen colours are read back from the materials into
 * the player's save dictionaries.
 */
using Cinemachine;
using UnityEngine;
using System.Collections.Generic;

public class StyleItem
{
    public int ID;
    public string type;
    public Material targetmat;
    public Material linkmat;
    /// <summary>
    /// When a key is empty, SetColor skips that property.
    /// </summary>
    public string TextureKey = string.Empty;
    public string ColorKey = string.Empty;
    public Texture2D textureMap;
    public Color diffColor;

    public StyleItem()
    {
    }

    public void SetColor()
    {
        if (TextureKey != string.Empty)
        {
            targetmat.SetTexture((TextureKey), textureMap);
        }

        if (ColorKey != string.Empty)
        {
            targetmat.SetColor((ColorKey), diffColor);
        }
    }
    /// <summary>
    /// Skin items also write the same colour to linkmat, which InitStyleData sets to the face
    /// material.
    /// </summary>
    public void SetColor(Color vaule)
    {
        if (TextureKey != string.Empty)
        {
            targetmat.SetTexture((TextureKey), textureMap);
        }

        if (ColorKey != string.Empty)
        {
            targetmat.SetColor((ColorKey), vaule);
            diffColor = vaule;
            if (type == "skin")
            {
                linkmat.SetColor((ColorKey), vaule);
            }
        }
    }

    /// <summary>
    /// Returns the colour the material currently holds under ColorKey, so saves reflect what was
    /// applied; the white starting value is always replaced.
    /// </summary>
    public Color getColor()
    {
        Color v = new Color(1f, 1f, 1f, 1f);
        v = targetmat.GetColor(ColorKey);
        return v;
    }
}

public class MatSystem
{
    public Dictionary<int, StyleItem> styleDic = new Dictionary<int, StyleItem>();
    public Dictionary<int, List<StyleItem>> clothColor = new Dictionary<int, List<StyleItem>>();

    public MatSystem()
    {
    }

    public void InitStyleData(PlayerAvatar player)
    {
        foreach (ColorItem citem in Singleton<ServerData>.Instance.ColorItemData.Values)
        {
            StyleItem item = new StyleItem();

            item.ID = citem.ID;
            item.type = citem.type;
            item.diffColor = PlayerSave.HexToColor(citem.strColor);
            item.diffColor.a = citem.defaultVaule;
            // A map name of "0" means no texture; otherwise the folder depends on whether the
            // style is cartoon.
            if (citem.mapName != "0")
            {
                item.textureMap = ObjectCache.getTexture((ServerData.style == BodyType.cartoon ? "mask2d/" : "mask/") + citem.mapName);
            }
            switch (citem.target)
            {
                case "head":
                    item.targetmat = player.faceMat;
                    break;
                case "eyelash":
                    item.targetmat = player.eyelashMat;
                    break;
                case "eyeball":
                    item.targetmat = player.eyeballMat;
                    break;
                case "body":
                    item.targetmat = player.bodyMat;
                    break;
                // Any other target leaves targetmat null.
                default:
                    break;
            }

            if (item.type == "skin")
            {
                item.linkmat = player.faceMat;
            }

            // mapType chooses the property pair: 0 tints the main texture, -1 the bump map, and
            // any other n uses numbered slots, e.g. 2 gives _Mask2 and _Color2.
            if (citem.mapType == 0)
            {
                item.TextureKey = ("_MainTex");
                item.ColorKey = ("_TintColor");
            }
            else if (citem.mapType == -1)
            {
                item.TextureKey = ("_BumpMap");
                item.ColorKey = ("_TintColor");
            }
            else
            {
                item.TextureKey = ("_Mask" + citem.mapType);
                item.ColorKey = ("_Color" + citem.mapType);
            }

            // Items are keyed by ID, so when an ID repeats, the last one read is kept.
            styleDic[item.ID] = item;

        }


    }

    public void newStyleData(PlayerAvatar player)
    {
        // Records the first item of each run of consecutive items with the same type, in
        // dictionary enumeration order. A type that comes back after another type is recorded
        // again, e.g. skin, skin, eye, skin saves the fourth item for skin.
        string lasttype = string.Empty;
        foreach (StyleItem _style in styleDic.Values)
        {
            if (_style.type != lasttype)
            {
                lasttype = _style.type;
                player.playerdata.styleSave[_style.type] = _style.ID;
                player.playerdata.colorSave[_style.ID] = _style.diffColor;
            }
        }
    }

    public void saveStyleData(PlayerAvatar player, StyleItem sdata)
    {
        player.playerdata.styleSave[sdata.type] = sdata.ID;
        player.playerdata.colorSave[sdata.ID] = sdata.getColor();
    }

    //clothing color start //////////////////////////////////////////////////////////////
    public void InitClothStyle(PlayerAvatar player, ClothItem cloth ,List<SkinnedMeshRenderer> objs)
    {
        List<StyleItem> clothstyle = new List<StyleItem>();
        foreach (SkinnedMeshRenderer _obj in objs)
        {
            StyleItem item = new StyleItem();
            item.ID = cloth.ID;
            item.type = "cloth";
            item.diffColor = PlayerSave.HexToColor(cloth.diffColor);
            item.diffColor.a = 0f;
            // Renderer.materials returns this renderer's own material instances, so the tint does
            // not change the shared asset.
            item.targetmat = _obj.materials[0];
            item.TextureKey = string.Empty;
            item.ColorKey = ("_Color1");
            if (cloth.itemType == "hair")
            {
                item.ColorKey = ("_HairTint");
                item.diffColor.a = 1f;
            }

            // Colour priority is the player's saved cloth colour in slot 0, then the first item
            // already built for this cloth ID, then the cloth's default.
            if (player.playerdata.clothcolorSave.ContainsKey(0) && (player.playerdata.clothcolorSave[0].ContainsKey(cloth.ID)))
            {
                item.SetColor(player.playerdata.clothcolorSave[0][cloth.ID]);
            }
            else if(clothColor.ContainsKey(cloth.ID))
            {
                item.SetColor(clothColor[cloth.ID][0].diffColor);
            }
            else
            {

                item.SetColor(item.diffColor);
            }
            clothstyle.Add(item);
        }
        clothColor[cloth.ID] = clothstyle;
    }

    public void saveClothStyleData(PlayerAvatar player, List<StyleItem> clothstyle)
    {
        if (!player.playerdata.clothcolorSave.ContainsKey(0))
            player.playerdata.clothcolorSave[0] = new Dictionary<int, Color>();
        // Only the first item's colour is saved, because every item of one cloth shares the
        // cloth's ID.
        player.playerdata.clothcolorSave[0][clothstyle[0].ID] = clothstyle[0].getColor();
    }

    public void clothTatter(int clothid, float tatterVaule)
    {
        // Throws KeyNotFoundException if InitClothStyle has not run for this ID.
        foreach (StyleItem item in clothColor[clothid])
        {
            item.targetmat.SetFloat("_TatterVaule", tatterVaule);
        }
    }
    //clothing color end ///////////////////////////////////////////////////////////////
}
