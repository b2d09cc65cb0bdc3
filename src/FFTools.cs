/*
 * Holds unrelated static helpers for the game. It covers number parsing from comma text and
 * big-endian bytes, child lookup by name, float comparison, byte array joining, layer setting, a
 * file MD5 and an NGUI raycast hit test. A coroutine also turns a ping time into a signal icon
 * name on a sprite. The helpers share no state and can be called in any order.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class FFTools
{
    #region 字符串转换数组
    /// <summary>
    /// 字符串转换数组
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int[] StringtoInt(string str)
    {
        // Always returns nine values; extra fields are ignored and fewer than nine throw
        // IndexOutOfRangeException. For example "1,2,3,4,5,6,7,8,9,10" gives 1 to 9.
        int[] array = new int[9];
        string[] strArray = str.Split(',');
        for(int i = 0;i < 9;i++)
            array[i] = int.Parse(strArray[i]);

        return array;
    }
    #endregion
    #region 输出日志Debug调试
    public static void ExDebug(System.Object message)
    {  
    }
    #endregion
    #region UnityInspector封装函数
    /// <summary>
    /// Checks all direct children of root before going deeper, then searches each child's subtree
    /// depth first in child order. root itself is never matched, and null means no match.
    /// </summary>
    public static Transform FindTransform(Transform root, string childName)
    {
        foreach (Transform child in root)
        {
            if (child.name == childName)
            {
                return child;
            }
        }

        foreach (Transform child in root)
        {
            Transform subChild = FindTransform(child, childName);
            if (subChild)
            {
                return subChild;
            }
        }

        return null;
    }
    #endregion
    #region 约等于
    public static bool floatEqual(float a, float b)
    {
        // Absolute tolerance, inclusive: 1.00005 and 1.0001 are equal, 1.0 and 1.0002 are not.
        if (Mathf.Abs(a - b) <= 0.0001f)
        {
            return true;
        }

        return false;
    }
    #endregion
    #region 添加数组
    public static byte[] Add(this byte[] d1, byte[] d2)
    {
        // Returns a new array with d1 first and d2 after; neither input is changed.
        byte[] ret = new byte[d1.Length + d2.Length];
        Array.Copy(d1, ret, d1.Length);
        Array.Copy(d2, 0, ret, d1.Length, d2.Length);
        return ret;
    }
    #endregion
    #region 改变物体和子物体layer
    public static void ChangeLayer(GameObject go, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        go.layer = layer;
        // With false only active objects are returned, go itself included, so inactive children
        // keep their old layer.
        Transform[] transforms = go.GetComponentsInChildren<Transform>(false);
        foreach (Transform t in transforms)
        {
            t.gameObject.layer = layer;
        }
    }
    #endregion

    #region MD5加密算法
    /// <summary>
    /// 计算文件的MD5校验值
    /// </summary>
    /// <param name="file">文件地址</param>
    /// <returns>MD5校验值</returns>
    public static string CalculateMD5(String file)
    {
        try
        {
            // Any failure, from opening the file to hashing, is rethrown below as a plain
            // Exception carrying only the message.
            FileStream fs = new FileStream(file, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // Two lowercase hex digits per byte, so the 16-byte MD5 becomes a 32-character
                // string.
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }
    #endregion


    #region NGUI点击范围

    public static bool NGUIContain(Vector3 screenPos, GameObject gameObject)
    {
        Ray ray = UICamera.MainCamera.ScreenPointToRay (screenPos);
        RaycastHit[] hits = Physics.RaycastAll (ray);

        for (int i = 0; i < hits.Length; i++) 
        {
            // Only a collider on gameObject itself counts; a hit on one of its children returns
            // false.
            if(hits[i].collider.gameObject == gameObject)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
    #region 大小端转换
    /// <summary>
    /// 大小端转换
    /// </summary>
    /// <param name="buf">输入数据</param>
    /// <param name="off">偏移量</param>
    /// <param name="len">长度</param>
    /// <returns>NetworkOrder 返回网络字节序</returns>
    public static int GetNumber(byte[] buf, int off, int len)
    {
        // Reads len bytes from off as a big-endian number: bytes 0x01 0x02 with len 2 give 0x0102,
        // which is 258. With len above 4 the first bytes are shifted out of the int.
        int number = 0;
        for (int index = 0; index < len; index++)
        {
            number <<= 8;
            number |= buf[off + index] & 0xFF;
        }
        return number;
    }
    #endregion

    public static IEnumerator Ping(UISprite mPic)
    {
        Ping mPing = new Ping(string.Empty);
        // Polls once a frame until the ping finishes; while the network is unreachable the icon
        // shows bad, but the loop keeps waiting.
        while (!mPing.isDone)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                mPic.spriteName = "Icon_Wifi_Bad";
                yield return null;
            }
            yield return new WaitForEndOfFrame();
        }
        // Thresholds in milliseconds: 0 to 200 gives Max, 201 to 600 gives Good, and anything else
        // gives Bad, including a negative time. For example 350 gives Good.
        if (mPing.time >= 0 && mPing.time <= 200)
        {
            mPic.spriteName = "Icon_Wifi_Max";
        }
        else if (mPing.time > 200 && mPing.time <= 600)
        {
            mPic.spriteName = "Icon_Wifi_Good";
        }
        else
            mPic.spriteName = "Icon_Wifi_Bad";
    }
}
