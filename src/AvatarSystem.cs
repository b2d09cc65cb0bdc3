/*
 * Builds and dresses player characters and tracks their clothing state. PlayerAvatar holds one
 * character's body parts, materials, physics components, worn clothes and per-item tatter amounts,
 * and it also handles tearing clothes and retuning chest physics. AvatarSystem is a
 * scene-persistent singleton. At startup it instantiates an inactive copy of every clothing prefab
 * under itself. ShowPlayer builds a character in a fixed order: it loads the skeleton, head and
 * materials, then applies the pinch data, then the style data, then the clothes. changeCloth moves
 * the mesh objects of a cached clothing copy onto the character, rebinds their bones by name,
 * attaches extra physics bones, and then reloads a fresh copy for the next use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

//角色数据结构
public class PlayerAvatar
{

    public string name;
    //资源类型
    public AvatarType aType;
    //最上層物件
    public Transform target;
    //所有骨骼
    public Transform[] hips;
    //身體碰撞
    public CapsuleCollider[] bodyCollider;
    /// <summary>
    /// Colliders given to DynamicBone components that are added for DB and RD bones in addBones;
    /// hairCollider is used for HD and HB bones.
    /// </summary>
    public List<DynamicBoneColliderBase> dymCollider;
    public List<DynamicBoneColliderBase> hairCollider;
    /// <summary>
    /// setChest reads the first two entries, so chest tuning requires at least two components here.
    /// </summary>
    public List<DynamicBone> bodydynamic;
    //临时部件List
    public Dictionary<string, List<SkinnedMeshRenderer>> targetSmr = new Dictionary<string, List<SkinnedMeshRenderer>>();
    /// <summary>
    /// Extra bones brought in by each clothing part (keyed by itemType), kept so that deletPart can
    /// destroy them with the part.
    /// </summary>
    public Dictionary<string, List<Transform>> extrBones = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// Keyed by itemType, so a character wears at most one item per part.
    /// </summary>
    public Dictionary<string, ClothItem> bodyCloth = new Dictionary<string, ClothItem>();
    //个性化部件
    public Material faceMat;
    public Material eyelashMat;
    public Material eyeballMat;
    public Material bodyMat;

    public Animator animator;
    //局部骨骼
    public Transform[] facebones;

    //捏脸系统
    public PinchSystem pinchsystem;
    //换色系统
    public MatSystem matsystem;
    //表情系统
    public FaceCtrl facesystem;
    //存档数据
    public PlayerSave playerdata;

    //服装撕裂程度
    public Dictionary<int, float> ClothTatter = new Dictionary<int, float>();
    //身体动态骨骼开关
    private bool tempbool = true;
    public void setDynamic(bool val)
    {
        // tempbool starts as true, so the first call with true does nothing, even if the
        // components are currently disabled.
        if (tempbool != val)
        {
            tempbool = val;
            foreach (var db in bodydynamic)
            {
                db.enabled = val;
            }
        }
    }
    //撕裂服装
    private ClothItem currCloth = new ClothItem();
    public void setClothTatter()
    {
        // 60 serves as a "nothing chosen" marker, so a candidate that scores 60 or more is never
        // picked.
        float min = 60;
        foreach (ClothItem item in bodyCloth.Values)
        {
            if (!ClothTatter.ContainsKey(item.ID))
                ClothTatter[item.ID] = 0;
            // Only layers at or above exposeLayer can tear, and only while their tatter is below
            // exposeLevel × 0.5. Since each tear adds 0.5, an item tears at most exposeLevel times
            // (with level 2: from 0 to 0.5, then to 1).
            if (item.layer >= AvatarSystem.exposeLayer && ClothTatter[item.ID] < AvatarSystem.exposeLevel * 0.5f)
            {
                // The lowest score wins, which favours higher layers and lower tatter. For
                // example, layer 3, updown 1, tatter 0 gives 10 + 1 + 11 = 22, which beats layer
                // 2, updown 0, tatter 0 at 20 + 0 + 11 = 31.
                float temp = (4 - item.layer) * 10 + item.updown + (ClothTatter[item.ID] + 0.5f) * 22;
                if (temp < min)
                {
                     currCloth = item; ;
                     min = temp;
                }
            }
        }
        if (min != 60)
        {
            ClothTatter[currCloth.ID] += 0.5f;
            // In these three fight types the tatter count still rises and the effect still spawns,
            // but clothTatter is not called for the item.
            if (ScenesMansger.FightType != FightType.Guide && ScenesMansger.FightType != FightType.FreeTrain && ScenesMansger.FightType != FightType.ComboTeaching)
            {
                matsystem.clothTatter(currCloth.ID, ClothTatter[currCloth.ID]);
            }
            // The hurt effect spawns 3 units above the character root.
            ObjectPool.Instance.Create(PoolObjType.hurt, target.position+new Vector3(0,3,0),Quaternion.identity,false);
            // Chest physics is recomputed because a tear can change the stiffness sum.
            setChest();
        }
    }
    //按层级显示服装
    public void setClothView(int i,int clothid = 0)
    {
        // Threshold layer: items on layers above it get tatter value 1 and all others get 0. i = 2
        // gives 1, i = 3 gives 0, and i = 0 with a nonzero clothid on a nonzero layer uses that
        // item's layer; every other case gives 3.
        int num = 3;
        if (i == 0 && clothid != 0 && ServerData.Instance.ClothItemData[clothid].layer!=0)
            num = ServerData.Instance.ClothItemData[clothid].layer;
        else if (i == 2)
            num = 1;
        else if (i == 3)
            num = 0;
        foreach (ClothItem item in bodyCloth.Values)
        {
            // Every worn item is reset to 0 first, so only the threshold test below decides each
            // item's value.
            matsystem.clothTatter(item.ID, 0);
            if(item.layer > num)
            {
                matsystem.clothTatter(item.ID, 1);
                Debug.Log(item.ID);
            }
        }
    }
    public void setChest()
    {
        // Example: a sum of 2 gives stiffness 0.85 − 0.10 = 0.75 and elasticity 0.05 + 0.10 = 0.15
        // on both chest components.
        float temp = ClothStiffness();
        //刚性越低，弹性越强
        bodydynamic[0].m_Stiffness = 0.85f - temp * 0.05f;
        bodydynamic[1].m_Stiffness = 0.85f - temp * 0.05f;
        bodydynamic[0].m_Elasticity = 0.05f + temp * 0.05f;
        bodydynamic[1].m_Elasticity = 0.05f + temp * 0.05f;
        // Calls OnDisable and then OnEnable on both components after their parameters change.
        bodydynamic[0].OnDisable();
        bodydynamic[1].OnDisable();
        bodydynamic[0].OnEnable();
        bodydynamic[1].OnEnable();
    }
    private int ClothStiffness()
    {
        int val = 0;
        foreach (ClothItem item in bodyCloth.Values)
        {
            // Items with no tatter entry, or with tatter below 1, add their DBInfo; items torn to
            // 1 or more stop counting.
            if (!ClothTatter.ContainsKey(item.ID) || ClothTatter[item.ID] < 1)
            {
                val += item.DBInfo;
            }
        }
        return val;
    }
}
//角色系统
public class AvatarSystem : MonoBehaviour
{
    //衣服层级显示设置
    public static int exposeLayer = 2;
    /// <summary>
    /// Loaded from the saved "TatterSetting" value in Awake, and it sets how many times an item can
    /// tear.
    /// </summary>
    public static int exposeLevel = 2;

    /// <summary>
    /// Set by each LoadSkeleton call and read in changeMesh. It is shared by all characters, so it
    /// holds the value from the most recent skeleton load.
    /// </summary>
    private bool useCloth;
    public static AvatarSystem Instance;
    //衣服原数据
    private Dictionary<int, Transform> clothsource = new Dictionary<int, Transform>();
    //个性衣服频道数据
    private Dictionary<int, List<Transform>> data = new Dictionary<int, List<Transform>>();


    void Awake()
    {
        // Runs before the singleton check, so a duplicate instance still reloads this static value
        // before it is destroyed.
        exposeLevel = PlayerSave.loadInt("TatterSetting", 2);
        // Only the first instance caches the clothes and survives scene loads; any later instance
        // is destroyed.
        if (Instance == null)
        {
            Instance = this;
            Initcloth();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    //角色生成
    public PlayerAvatar ShowPlayer(PlayerSave playsave, AvatarType battle)
    {
        PlayerAvatar player = LoadSkeleton(playsave, battle);
        player.playerdata = playsave;
        player.name = playsave.name;
        // annesPause stays set for the whole build and is cleared only once every part is in
        // place.
        DynamicBone.annesPause = true;
        AccessPinchSystem(player);
        AccessMatSystem(player);
        InstantiateAvatar(player);
        // Win models skip chest tuning.
        if (battle != AvatarType.Win)
        {
            player.setChest();
        }
        DynamicBone.annesPause = false;
        return player;
    }
    public void DeletEntity(PlayerAvatar player)
    {
        // Renderer.material and materials return per-renderer instances, which are not freed with
        // the GameObject, so the four material references are destroyed separately.
        DestroyImmediate(player.target.gameObject);
        DestroyImmediate(player.faceMat);
        DestroyImmediate(player.eyelashMat);
        DestroyImmediate(player.eyeballMat);
        DestroyImmediate(player.bodyMat);
    }
    private PlayerAvatar LoadSkeleton(PlayerSave playsave, AvatarType type)
    {
        PlayerAvatar player = new PlayerAvatar();
        string fightType = playsave.fightType;
        player.aType = type;
        GameObject obj = null;

        // The avatar type and the art style choose the body prefab; the Battle, Select and Dance
        // types also receive an instantiated animator controller.
        if (type == AvatarType.Win)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2dmodel" : "Modelbody"));
            useCloth = true;
        }
        else if (type == AvatarType.Pinch)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2d" : "Avatarbody"));
            useCloth = true;
        }
        else if (type == AvatarType.Battle)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2dbattle" : "Avatarbattle"));
            obj.GetComponent<Animator>().runtimeAnimatorController = Instantiate(ObjectCache.getAnimator("Animator/" + fightType + "Controller"));
            // The battle actions prefab for the current fight type is attached under the body as a
            // child named "Actions".
            GameObject action1 = Instantiate(ObjectCache.getPrefab("Action/" + fightType + "Actions"));
            action1.name = "Actions";
            action1.transform.parent = obj.transform;
            // Battle characters turn off Unity Cloth simulation on the clothes they put on next.
            useCloth = false;
        }
        else if (type == AvatarType.Select)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2d" : "Avatarbody"));
            obj.GetComponent<Animator>().runtimeAnimatorController = Instantiate(ObjectCache.getAnimator("Animator/SelectAnimatorController"));
            useCloth = true;
        }
        else if (type == AvatarType.ShowGirl)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2dtouch" : "Avatarbody"));
            useCloth = true;
        }
        else if (type == AvatarType.Dance)
        {
            obj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "body2d" : "Avatarbody"));
            obj.GetComponent<Animator>().runtimeAnimatorController = Instantiate(ObjectCache.getAnimator("Animator/DanceAnimatorController"));
            useCloth = true;
        }
        player.animator = obj.GetComponent<Animator>();
        ColliderManage collider = obj.GetComponent<ColliderManage>();
        player.bodyCollider = collider.bodyCollider;
        player.dymCollider = collider.dymCollider;
        player.hairCollider = collider.hairCollider;
        player.bodydynamic = collider.bodydynamic;
        //角色最顶层
        player.target = obj.transform;
        //所有骨骼
        player.hips = obj.GetComponentsInChildren<Transform>();

        GameObject headobj = null;
        headobj = Instantiate(ObjectCache.getPrefab(ServerData.style == BodyType.cartoon ? "head2d" : "Avatarhead"));
        player.facesystem = headobj.GetComponent<FaceCtrl>();
        //材质
        player.faceMat = player.facesystem.skinMesh.materials[0];
        // The cartoon head takes its eyelash material from the eyebrow mesh; the other style uses
        // the second material of the skin mesh.
        if (ServerData.style == BodyType.cartoon)
        {
            player.eyelashMat = player.facesystem.eyebrowMesh.material;
        }
        else
        {
            player.eyelashMat = player.facesystem.skinMesh.materials[1];
        }
        player.eyeballMat = player.facesystem.eyeMesh.material;
        player.bodyMat = collider.skinMesh.material;


        Transform roothead = headobj.transform.Find("FaceRoot");
        player.facebones = roothead.GetComponentsInChildren<Transform>();
        // The face bones are moved onto the body's head bone, while the head object itself is
        // parented under the character root.
        roothead.parent = collider.headbone;
        headobj.transform.parent = player.target;
        player.facesystem.StartAction(type);
        return player;
    }

    private void AccessPinchSystem(PlayerAvatar player)
    {
        PinchSystem itempinchsystem = new PinchSystem();
        itempinchsystem.InitPinchData(player);
        // A save with no face data gets new pinch values before they are loaded and applied.
        if (player.playerdata.faceSave.Count == 0)
        {
            itempinchsystem.newPinchData(player);
        }
        itempinchsystem.loadPinchData(player);
        foreach (var pinch in itempinchsystem.pinchface.Values)
        {
            pinch.acceptPinch(pinch.Vaule);
        }
        // Body dynamics are switched off while the body pinches are applied, then switched back
        // on.
        player.setDynamic(false);
        foreach (var pinch in itempinchsystem.pinchbody.Values)
        {
            pinch.acceptPinch(pinch.Vaule);
        }
        player.setDynamic(true);
        player.pinchsystem = itempinchsystem;
    }

    private void AccessMatSystem(PlayerAvatar player)
    {
        MatSystem itemmatsystem = new MatSystem();
        itemmatsystem.InitStyleData(player);
        // A save with no style data gets new style data; colors are then applied only for indexes
        // that exist in styleDic, and each such index needs an entry in colorSave.
        if (player.playerdata.styleSave.Count == 0)
        {
            itemmatsystem.newStyleData(player);
        }
        foreach (var index in player.playerdata.styleSave.Values)
        {
            if (itemmatsystem.styleDic.ContainsKey(index))
            {
                StyleItem style = itemmatsystem.styleDic[index];
                style.SetColor(player.playerdata.colorSave[index]);
            }
        }
        player.matsystem = itemmatsystem;
    }

    void Initcloth()
    {
        foreach (int id in ServerData.Instance.ClothItemData.Keys)
        {
            clothsource[id] = LoadClothData(id);
        }
    }

    Transform LoadClothData(int itemid)
    {
        ClothItem clothitem = ServerData.Instance.ClothItemData[itemid];
        GameObject obj1 = ObjectCache.getPrefab("Cloth/" + clothitem.name);
        // Items without a prefab get no entry in data, so changeCloth later returns early for
        // them; their clothsource entry is null.
        if (obj1 == null)
        {
            return null;
        }
        GameObject obj2 = Instantiate(obj1);
        Transform parentTransform = obj2.transform;
        parentTransform.parent = transform;
        // The copy is kept inactive; the true flag below lets the renderer search still find its
        // disabled children.
        obj2.SetActive(false);
        SkinnedMeshRenderer[] renderers = parentTransform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        List<Transform> itemBones = new List<Transform>();
        foreach (SkinnedMeshRenderer render in renderers)
        {
            itemBones.Add(render.transform);
        }
        data[itemid] = itemBones;
        return parentTransform;
    }
    private void InstantiateAvatar(PlayerAvatar player)
    {
        // A save with no clothes gets three fixed item IDs.
        if (player.playerdata.clothSave.Count == 0)
        {
            changeCloth(player, 15);
            changeCloth(player, 17);
            changeCloth(player, 18);
        }
        else
        {
            // Only saved entries whose item's itemType matches the key are kept. The IDs are
            // gathered into a list first so that changeCloth, which writes into clothSave[0], does
            // not run while that dictionary is being enumerated.
            List<int> newsave = new List<int>();
            foreach (string itype in player.playerdata.clothSave[0].Keys)
            {
                if (ServerData.Instance.ClothItemData[player.playerdata.clothSave[0][itype]].itemType == itype)
                {
                    newsave.Add(player.playerdata.clothSave[0][itype]);
                }
            }
            foreach (int id in newsave)
            {
                changeCloth(player, id);
            }
        }
    }

    public void changeCloth(PlayerAvatar player, int itemid)
    {
        ClothItem item = ServerData.Instance.ClothItemData[itemid];
        string part = item.itemType;
        // Wearing the item that is already on that part does nothing; a different item first
        // removes the current one. If the new item then has no cached data, the part is left
        // empty.
        if (player.bodyCloth.ContainsKey(part))
        {
            if (player.bodyCloth[part].ID != itemid)
            {
                deletPart(player, part);
            }
            else
            {
                return;
            }
        }
        if (!data.ContainsKey(itemid))
        {
            return;
        }
        // The cached copy is moved to the character's pose before its meshes are taken.
        clothsource[itemid].position = player.target.position;
        clothsource[itemid].rotation = player.target.rotation;
        int StandType = 0;
        // Clearing and restoring the controller resets Animator parameters, so StandType is saved
        // for the two types that use it and set again afterwards.
        if (player.aType == AvatarType.Pinch || player.aType == AvatarType.Select)
        {
            StandType = player.animator.GetInteger("StandType");
        }
        //Animator代码优化
        RuntimeAnimatorController ancr = player.animator.runtimeAnimatorController;
        player.animator.runtimeAnimatorController = null;

        // Body pinches are set back to default while the meshes are bound, and reapplied through
        // backtoPinch afterwards.
        foreach (var pinch in player.pinchsystem.pinchbody.Values)
        {
            pinch.defaultPinch();
        }

        List<Transform> subsetTransforms = data[itemid];
        List<SkinnedMeshRenderer> meshs = new List<SkinnedMeshRenderer>();
        foreach (Transform subMesh in subsetTransforms)
        {
            // changeMesh moves each sub-mesh out of the cached copy, leaving its root as an empty
            // shell.
            meshs.Add(changeMesh(player, itemid, subMesh));
        }
        player.targetSmr[part] = meshs;

        // The emptied copy is destroyed and replaced by a fresh instance, which also rewrites
        // data[itemid].
        Destroy(clothsource[itemid].gameObject);
        //这样才能下一次穿好
        clothsource[itemid] = LoadClothData(itemid);

        // Clothing choices are saved under outfit key 0, which InstantiateAvatar reads back.
        if (!player.playerdata.clothSave.ContainsKey(0))
        {
            player.playerdata.clothSave[0] = new Dictionary<string, int>();
        }
        player.playerdata.clothSave[0][part] = itemid;
        player.matsystem.InitClothStyle(player, item, meshs);
        player.bodyCloth[part] = item;
        // For these display types, a weapon item is passed to clothTatter with value 1.
        if (player.aType == AvatarType.Select || player.aType == AvatarType.Dance || player.aType == AvatarType.ShowGirl)
        {
            if (part == "weapon")
            {
                player.matsystem.clothTatter(itemid, 1);
            }
        }
        foreach (var pinch in player.pinchsystem.pinchbody.Values)
        {
            pinch.backtoPinch();
        }
        //Animator代码优化
        player.animator.runtimeAnimatorController = ancr;
        if (player.aType == AvatarType.Pinch || player.aType == AvatarType.Select)
        {
            player.animator.SetInteger("StandType", StandType);
        }
    }

    /// <summary>
    /// Requires the part to be present in targetSmr, bodyCloth and clothSave[0]; the indexers throw
    /// otherwise.
    /// </summary>
    public void deletPart(PlayerAvatar player, string part)
    {
        foreach (SkinnedMeshRenderer thissmr in player.targetSmr[part])
        {
            Destroy(thissmr.gameObject);
        }
        player.targetSmr.Remove(part);
        if (player.extrBones.ContainsKey(part))
        {
            foreach (Transform tf in player.extrBones[part])
            {
                Destroy(tf.gameObject);
            }
            player.extrBones.Remove(part);
        }
        // The item ID is read before the bodyCloth entry is removed, because the color save is
        // keyed by item ID and not by part.
        int itemid = player.bodyCloth[part].ID;
        player.bodyCloth.Remove(part);
        player.playerdata.clothSave[0].Remove(part);
        if (player.playerdata.clothcolorSave.ContainsKey(0))
        {
            player.playerdata.clothcolorSave[0].Remove(itemid);
        }
    }

    //顯示物件
    private SkinnedMeshRenderer changeMesh(PlayerAvatar player, int itemID, Transform cMesh)
    {
        // The mesh object is placed at the character root's origin, on the root's layer, and made
        // active.
        cMesh.parent = player.target;
        cMesh.gameObject.layer = player.target.gameObject.layer;
        cMesh.localPosition = Vector3.zero;
        cMesh.localRotation = Quaternion.identity;
        cMesh.gameObject.SetActive(true);
        SkinnedMeshRenderer nMesh = cMesh.GetComponent<SkinnedMeshRenderer>();
        Cloth cloth = cMesh.GetComponent<Cloth>();
        List<Transform> bonetemp = new List<Transform>();
        List<Transform> extrBonetemp = new List<Transform>();
        bool ext = false;
        // Each clothing bone is swapped for the first body bone with the same name. Bones without
        // a match stay as they are and are passed to addBones as extra bones.
        foreach (Transform bone in nMesh.bones)
        {
            ext = false;
            foreach (Transform hip in player.hips)
            {
                if (hip.name == bone.name)
                {
                    bonetemp.Add(hip);
                    ext = true;
                    break;
                }
            }
            if (!ext)
            {
                bonetemp.Add(bone);
                extrBonetemp.Add(bone);
            }
        }
        nMesh.bones = bonetemp.ToArray();
        // Unity Cloth is enabled only when the most recent skeleton load allowed it, and it
        // collides with the body capsules.
        if (cloth != null && useCloth)
        {
            cloth.enabled = true;
            cloth.capsuleColliders = player.bodyCollider;
        }
        addBones(player, itemID, extrBonetemp);
        return nMesh;
    }

    /// <summary>
    /// 设置换装物体上的物理骨骼
    /// </summary>
    private void addBones(PlayerAvatar player, int itemID, List<Transform> bones)
    {
        // DB and RD bones that receive physics here, keyed by bone name, used for neighbor linking
        // after the loop.
        Dictionary<string, DynamicBone> temp = new Dictionary<string, DynamicBone>();
        string part = ServerData.Instance.ClothItemData[itemID].itemType;
        foreach (Transform thisbone in bones)
        {
            //对头发裙子等的骨骼根节点设定
            if (thisbone.name.StartsWith("RT") || thisbone.name.StartsWith("HT") || thisbone.name.StartsWith("RD"))
            {
                // The name after the two-letter prefix must equal a body bone's name; the bone is
                // then reparented under that body bone and tracked for deletion. Cartoon hair and
                // headwear also get the position and scale fix.
                string orgStr = thisbone.name.Substring(2);
                foreach (Transform hipbone in player.hips)
                {
                    if (hipbone.name == orgStr)
                    {
                        thisbone.parent = hipbone;
                        if (part == "hair" || part == "headwear")
                        {
                            if (ServerData.style == BodyType.cartoon)
                            {
                                fixboneLoaction(itemID, thisbone);
                            }
                        }
                        if (!player.extrBones.ContainsKey(part))
                        {
                            player.extrBones[part] = new List<Transform>();
                        }
                        player.extrBones[part].Add(thisbone);
                        break;
                    }
                }
            }
            // DB bones, and RD bones that do not already carry a DynamicBone, get physics
            // colliding with the body colliders and are stored for neighbor linking. HD and HB
            // bones use the hair colliders and are not linked.
            if (thisbone.name.StartsWith("DB") || (thisbone.name.StartsWith("RD") && thisbone.GetComponent<DynamicBone>() == null))
            {
                //添加物理作用
                DynamicBone db = thisbone.gameObject.AddComponent<DynamicBone>();
                db.isAnnes = true;
                db.m_Root = thisbone;
                db.m_Colliders = player.dymCollider;
                db.m_Gravity = new Vector3(0, -0.04f, 0);
                db.m_Damping = 0.2f;
                db.m_Elasticity = 0.02f;
                db.m_Stiffness = 0.5f;
                db.m_Inert = 0.2f;
                db.m_Radius = 0.02f;
                db.OnEnable();
                temp[thisbone.name] = db;
            }
            else if (thisbone.name.StartsWith("HD"))    //添加额外组件
            {
                DynamicBone db = thisbone.gameObject.AddComponent<DynamicBone>();
                db.m_Root = thisbone;
                db.m_Colliders = player.hairCollider;
                db.m_Damping = 0.2f;
                db.m_Elasticity = 0.2f;
                db.m_Stiffness = 0.8f;
                db.m_Inert = 0.4f;
                db.OnEnable();
            }
            else if (thisbone.name.StartsWith("HB"))
            {
                DynamicBone db = thisbone.gameObject.AddComponent<DynamicBone>();
                db.isAnnes = true;
                db.m_Root = thisbone;
                db.m_Colliders = player.hairCollider;
                db.m_Gravity = new Vector3(0, -0.2f, 0);
                db.m_Damping = 0.2f;
                db.m_Elasticity = 0.02f;
                db.m_Stiffness = 0.5f;
                db.m_Inert = 0.2f;
                db.m_Radius = 0.03f;
                db.m_Force = new Vector3(0.01f, 0, 0);
                db.m_ForceRandom = 1f;
                db.OnEnable();
            }
        }
        // A name containing "_" is split into pieces, and the bone is added as a neighbor of every
        // stored bone named by a piece. For example, "DB1_DB2" is added to the neighbors of DB1
        // and DB2 when both were added in this same call.
        foreach (string dbn in temp.Keys)
        {
            if (dbn.Contains("_"))
            {
                string[] dbnsp = dbn.Split('_');
                foreach (string subdbn in dbnsp)
                {
                    if (temp.ContainsKey(subdbn))
                    {
                        temp[subdbn].m_Neighbors.Add(temp[dbn]);
                    }
                }
            }
        }
    }
    //修复头发错位BUG
    private void fixboneLoaction(int itemID, Transform bone)
    {
        // A few item IDs have their own local position and scale; every other hair or headwear
        // root uses the default values.
        switch (itemID)
        {
            //定义额外偏移的头发id
            case 155:
                bone.localPosition = new Vector3(0, -0.04f, -0.002f);
                bone.localScale = new Vector3(0.85f, 1.08f, 1.1f);
                break;
            case 156: //单马尾
            case 196:
            case 198:
                bone.localPosition = new Vector3(0, 0.01f, 0);
                bone.localScale = new Vector3(1f, 1f, 1.2f);
                break;
            default:
                bone.localPosition = new Vector3(0, -0.02f, -0.004f);
                bone.localScale = new Vector3(1.15f, 1.08f, 1.1f);
                break;
        }
    }
}
