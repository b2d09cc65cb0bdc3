using System;
using UnityEngine;

public class BWUnit : MonoBehaviour {

    /// <summary>
    /// Raised once per Initialize; handler exceptions are logged, not rethrown.
    /// </summary>
    public event Action ActionIninitialize;

	/// <summary>
	/// Unity Awake
	/// </summary>
	public virtual void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Events are registered before the init event so handlers can already receive them.
	/// </summary>
	protected virtual void Initialize()
	{
		RegisterEvent();
		if (ActionIninitialize != null) {
			
			try{
				ActionIninitialize();
			}catch(Exception err)
			{
				Debug.Log(err.ToString());
			}
		}
	}

	/// <summary>
	/// Unity OnDestroy
	/// </summary>
	public virtual void OnDestroy()
	{
		// Exceptions from CancelEvent are logged so object teardown is not interrupted.
		try {
			CancelEvent ();
		}catch(Exception err)
		{
			Debug.Log(err.ToString());
		}
	}

	/// <summary>
	/// Unity Update
	/// </summary>
	protected virtual void Update()
	{
		
	}

	/// <summary>
	/// 注册事件
	/// </summary>
	protected virtual void RegisterEvent()
	{
	}

	/// <summary>
	/// 取消事件
	/// </summary>
	protected virtual void CancelEvent()
	{
	}
}
