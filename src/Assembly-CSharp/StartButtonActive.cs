/*
 * Button behaviour whose Init, called from Start, hooks the Button's click to OnClick. OnClick
 * runs the base click handling and then starts the game through GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartButtonActive : UIActive
{
	private Button button;


	private void Start()
	{
		this.Init();
	}


	public override void Init()
	{
		base.Init();
		this.button = base.GetComponent<Button>();
		this.button.onClick.AddListener(this.OnClick);
	}


	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
	}


	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
	}


	public override void OnClick()
	{
		base.OnClick();
		MonoSingleton<GameManager>.Instance.StartGame();
	}
}
