/*
 * Registers views by ViewType, or by object name when the type is None, and keeps a stack of open
 * views whose last entry is shown. OpenView pushes a view and closes the one below it. CloseView
 * pops the top and reopens the new top. Each stack change sends listeners a copied array.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BWUIManager : SingletonBase<BWUIManager > {

	[HideInInspector]
	protected Dictionary<BWViewType, BWUIBase> dicAllViews = new Dictionary<BWViewType, BWUIBase>();
	protected Dictionary<string, BWUIBase> dicUnKnowViews = new Dictionary<string, BWUIBase>();

	protected List<BWUIBase> queueOpen = new List<BWUIBase>();

	private BWViewType[] lastOpenViewList;
	public BWViewType[] LastOpenViewList
	{
		get
		{
			return lastOpenViewList;
		}
	}

	public void RegisterUI(BWUIBase mBase)
	{
		if (mBase != null)
		{
			BWViewType tp = mBase.ViewType;
			if (tp == BWViewType.None)
			{
				dicUnKnowViews[mBase.name] = mBase;	
			}
			else
			{
				dicAllViews[mBase.ViewType] = mBase;
			}
		}
	}

	public virtual BWUIBase GetViewInstants(BWViewType mType)
	{
		BWUIBase instants = null;
		// If the type is unregistered, the prefab at UI/UIViews/<type name> is loaded from
		// Resources and cloned.
		if (!dicAllViews.TryGetValue (mType, out instants) || instants == null) {
			instants = Resources.Load<BWUIBase> ( string.Format("UI/UIViews/{0}" , mType.ToString()) );
			instants = MonoBehaviour.Instantiate ( instants );
		}
		return instants;
	}

	public T GetViewInstants<T>(BWViewType mType)where T:BWUIBase
	{
		BWUIBase instants = null;
		instants = GetViewInstants (mType);
		return instants == null ? null : (T)instants;
	}


	public void SetLastOpenViewList()
	{
		lastOpenViewList = GetOpenViewList ();
	}

	public void ClearOpenQueue()
	{
		queueOpen.Clear ();
		// This also clears registrations, so OpenView does nothing until views register again.
		dicAllViews.Clear ();
		dicUnKnowViews.Clear ();
		SetActionOpenViewChange ();
	}

	public event Action<BWUIBase[]> ActionOnOpenViewChange;
	public event Action<BWUIBase> ActionOnNowShowViewChange;

	protected BWUIBase nowShowView;
	public BWUIBase NowShowView
	{
		get
		{
			return nowShowView;
		}
		protected set
		{
			if (nowShowView != value) {
				nowShowView = value;
				if (ActionOnNowShowViewChange != null)
					ActionOnNowShowViewChange (nowShowView);
			}
		}
	}

	public void OpenView(BWUIBase mView)
	{
		// Only registered views with a type are stacked, and None views are ignored here.
		if (mView.ViewType != BWViewType.None) {
			if (dicAllViews.ContainsKey (mView.ViewType)) {
				// Reopening the current top does nothing, so a view cannot be stacked twice in a
				// row.
				if (queueOpen.Count > 0 && queueOpen [queueOpen.Count - 1] == mView)
					return;
				queueOpen.Add(mView);
				NowShowView = mView;
				// For example, stack [A, B] plus C becomes [A, B, C] and B.Close runs. B is not
				// the top, so CloseView leaves the stack as it is.
				if (queueOpen.Count > 1) {
					if (queueOpen [queueOpen.Count - 2] != mView) {
						queueOpen [queueOpen.Count - 2].Close ();
					}
					else
					{
						CloseView(queueOpen [queueOpen.Count - 2]);
					}
				}
				SetActionOpenViewChange ();
			}
		}
	}


	protected virtual void SetActionOpenViewChange()
	{
		if (ActionOnOpenViewChange != null) {
			BWUIBase[] views = new BWUIBase[queueOpen.Count];
			queueOpen.CopyTo (views);
			ActionOnOpenViewChange (views);
		}
	}

	public void CloseView(BWUIBase mView)
	{
		if (queueOpen.Count > 0 && mView == queueOpen [queueOpen.Count - 1]  ) {
			queueOpen.RemoveAt(queueOpen.Count - 1);
			if (queueOpen.Count > 0)
			{
				BWUIBase last = queueOpen[queueOpen.Count - 1];
				// In OpenView, the new top is already on top and returns early, so only its state
				// change and refresh run.
				last.Open();
				NowShowView = last;
			}
			else
			{
				NowShowView = null;
			}
			SetActionOpenViewChange ();
		}
	}

	public BWViewType[] GetOpenViewList()
	{
        
        BWViewType[] openViewList = new BWViewType[queueOpen.Count];

		for (int i = 0; i < openViewList.Length; i++)
		{
			openViewList[i] = queueOpen[i].ViewType;
		}
		return openViewList;
	}

	public void OpenViewsForList(IEnumerable<BWViewType> mViewList)
	{
		foreach (var item in mViewList)
		{
			var view = GetViewInstants (item);
			// Views open in list order, so the last type ends up shown.
			view.Open ();
		}
	}
}
