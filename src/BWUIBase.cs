/*
 * Base for UI views: Awake runs initialization (find widgets, register events, refresh, restore
 * position), then registers the view with the shared manager. Open and Close drive a state machine
 * over Hide, Sports, Out and In, and push or pop the view in the manager's open stack. Subclasses
 * fill in the empty virtual hooks.
 */
using System;
using UnityEngine;

public class BWUIBase : BWUnit {

	public event Action ActionRefreshedUI;
	public event Action ActionClearUI;
	public event Action ActionRegisterUI;
	public event Action<BWUIBase, BWMessageBoxState> ActionOnStateChange;

	protected BWViewType viewType;
	public BWViewType ViewType
	{
		get
		{
			return viewType;
		}
	}

	public override void Awake ()
	{
		base.Awake ();
		// This runs after base.Awake has finished Initialize, so viewType must be set by then, or
		// the view is filed by name under None.
		SingletonBase<BWUIManager>.Instants.RegisterUI (this);
		if(ActionRegisterUI != null)
			ActionRegisterUI ();
	}

	protected override void Initialize ()
	{
		FindUI ();
		base.Initialize ();
		RefreshUI ();
		RecoverPostion ();
	}

	protected virtual void FindUI()
	{

	}

	public virtual void RefreshUI()
	{
		if (ActionRefreshedUI != null) {
			
			// A handler's exception is logged, not thrown, so a failing listener does not stop
			// Open.
			try{
				ActionRefreshedUI();
			}catch(Exception err)
			{
				Debug.Log(err.ToString());
			}
		}
	}

	public virtual void ClearUI()
	{
		try {
			if (ActionClearUI != null)
				ActionClearUI ();
		}catch(Exception err)
		{
			Debug.Log(err.ToString());
		}
	}

    public virtual void Open()
    {
		// Only a hidden view starts the Out move, but refresh and the manager call run in every
		// state.
		if (MessageBoxState == BWMessageBoxState.Hide)
			Out ();
        RefreshUI();
        SingletonBase<BWUIManager>.Instants.OpenView(this);
    }

    public virtual void Close()
    {
		if (MessageBoxState != BWMessageBoxState.Sports)
			In ();
        SingletonBase<BWUIManager>.Instants.CloseView(this);
    }

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		RecordPostion ();
	}

	protected virtual void RecoverPostion()
	{

	}

	protected virtual void RecordPostion()
	{

	}	


	private BWMessageBoxState messageBoxState;
	public BWMessageBoxState MessageBoxState
	{
		get
		{
			return messageBoxState;
		}
		protected set
		{
			// Assigning the current state again raises no event.
			if (messageBoxState != value)
			{
				messageBoxState = value;
				if (ActionOnStateChange != null)
					ActionOnStateChange (this,messageBoxState);
			}
		}
	}

	protected BWMessageBoxState lastMessageBoxState;
	protected override void RegisterEvent ()
	{
		base.RegisterEvent ();
		ActionOnStateChange += OnMessageBoxStateChange;
	}

	protected override void CancelEvent ()
	{
		base.CancelEvent ();
		ActionOnStateChange -= OnMessageBoxStateChange;
	}

	protected virtual void OnMessageBoxStateChange(BWUIBase mBox, BWMessageBoxState mState)
	{

	}

	protected virtual void Out()
	{
		// The state before the move is kept so OnTweenFinished can pick the end state. For
		// example, Out from Hide gives Sports, and on finish the state becomes Out.
		lastMessageBoxState = messageBoxState;
		MessageBoxState = BWMessageBoxState.Sports;
	}

	protected virtual void In()
	{
		lastMessageBoxState = messageBoxState;
		MessageBoxState = BWMessageBoxState.Sports;
	}

	protected virtual void OnTweenFinished()
	{
		if (lastMessageBoxState == BWMessageBoxState.Hide) {
			MessageBoxState = BWMessageBoxState.Out;
		} else if (lastMessageBoxState == BWMessageBoxState.Out) {
			MessageBoxState = BWMessageBoxState.In;
		}
	}
}
