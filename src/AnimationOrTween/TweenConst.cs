namespace AnimationOrTween
{
	/// <summary>
	/// Play the tween forward, reverse, or toggle based on its current state.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, each the other's negation, with Toggle 0.
		/// DisableCondition uses the same signs for the same directions.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Event that triggers the tween.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit from 0 in declaration order. Unity stores enum fields as integers,
		/// so inserting or reordering members changes what saved components mean.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// What to do if the tweened object is disabled while tweening is in progress.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Don't do anything.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Re-enable the game object, then play the tween.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Play the tween while the game object is still disabled.
		/// </summary>

		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Whether the tweener should disable or reset when it's finished playing in the forward or the reverse direction.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disables the game object once the tweener finishes playing in the reverse direction.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Do not disable the game object as a result of this tween's actions in either direction.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object once the tweener finishes playing in the forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}
}
