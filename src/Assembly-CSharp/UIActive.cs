/*
 * EventTrigger base with empty virtual Init, OnPressOn and OnClick hooks.
 */
using UnityEngine.EventSystems;

public abstract class UIActive : EventTrigger
{
	public virtual void Init()
	{
	}


	public virtual void OnPressOn()
	{
	}


	public virtual void OnClick()
	{
	}
}
