/*
 * Creates the persistent global object from a Resources path once per run. The static isCreated
 * flag blocks any later copies, and the creator destroys itself on every load.
 */
using UnityEngine;
/// <summary>
/// 生成Background的类
/// Background是常驻的，所有场景都有的东西
/// </summary>
public class GlobalCreater : MonoBehaviour {

    public static bool isCreated = false;
    public string globalPathAndName;

    void Awake()
    {
        if (isCreated == false)
        {
            isCreated = true;
            GameObject go = (GameObject)(Instantiate(Resources.Load(globalPathAndName)));
            go.SetActive(true);
            DontDestroyOnLoad(go);
        }
        Destroy(this.gameObject);
    }
}
