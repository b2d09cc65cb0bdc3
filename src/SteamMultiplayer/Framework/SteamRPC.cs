/*
 * Lets network RPCs call public instance methods chosen in the inspector, selected by an index.
 * Awake registers this component on its Identity. It then resolves each entry's method name by
 * reflection into mList. Call invokes the method at a given mList position with the passed
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SteamMultiplayer.Core;
using static SteamMultiplayer.Core.Lib;
using UnityEngine;

namespace SteamMultiplayer.Framework
{
    [AddComponentMenu("SteamMultiplayer/SteamRPC")]
    public class SteamRPC : SteamMultiplayer.Core.SteamNetworkBehaviour
    {
        public object[] m_cached;

        //缓存表
        public List<Entry> entries = new List<Entry>();
        public List<Entry> mList = new List<Entry>();
        [System.Serializable]
        public class Entry
        {
            //获取的目标脚本
            public Component target;
            public string method_name;
            // 缓存方法的函数数据类
            public MethodInfo method;
        }
        private void Awake()
        {
            this.GetComponent<Identity>().rpc = this;
            Init();
        }

        public void Init()
        {
            int T = this.entries.Count;         //List个数

            int i;
            for (i = 0; i < T; i++)
            {
                Entry entry = this.entries[i];
                if (entry.target == null)
                    continue;

                MethodInfo method = entry.target.GetType().GetMethod(entry.method_name, BindingFlags.Public | BindingFlags.Instance);
                // Entries with no target, or with no public instance method of that name, are
                // dropped. mList indices therefore count only resolved entries: with entries A, B
                // (no target), C, id 1 calls C.
                if ((object)method == null)
                    continue;

                Entry entry2 = new Entry
                {
                    target = entry.target,
                    method = method,
                    method_name = entry.method_name
                };
                entry.method = method;                  //赋值方法
                this.mList.Add(entry2);
            }
        }
        //通过ID来找到缓存所对应的函数
        public void Call(int id, object[] p = null)
        {
            // Ids outside mList are ignored.
            if (id < 0 || id >= this.mList.Count)
                return;
            Entry entry = this.mList[id];
            if (entry == null || entry.method == null || entry.target == null)
                return;
            try
            {
                // p may be null for methods without parameters; a wrong argument count or type
                // throws an exception that is caught, so the call does nothing.
                entry.method.Invoke(entry.target, p); //通过ID来找到缓存所对应的函数
            }
            catch (TargetParameterCountException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

    }//class
}
