/*
 * Runs the title menu: buttons 0 to 4 form the main menu and 5 to 7 the network submenu. Start
 * binds each a click handler that plays audio clip 0 first. Button 1 swaps to the submenu and
 * button 7 swaps back. Buttons 5 and 6 start network waiting as sever or client, and the rest
 * start the challenge, open the weapon book, show the rules or quit. ShowMainMenu reveals the main
 * menu one button at a time through the coroutine kept in showmaincor.
 */
using System.Collections;
using UnityEngine;

public class StartUIButtonRootActive : MonoBehaviour
{
	/// <summary>
	/// Needs at least eight entries, or Start throws when it reaches a missing index.
	/// </summary>
	public ButtonActive[] buttons;


	private Coroutine showmaincor;


	private void Start()
	{
		this.buttons[0].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			// StartChallenge is passed as the message callback. The buttons are hidden right away,
			// so no other choice can be clicked in the meantime.
			MonoSingleton<UIManager>.Instance.interfaceUIRootActive.ShowMessage("挑战模式开始载入。。", this.StartChallenge);
			this.DisAllButton();
		});
		this.buttons[1].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			this.StartNetSelect();
		});
		this.buttons[2].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			MonoSingleton<MainCameraActive>.Instance.Horizontal();
			MonoSingleton<UIManager>.Instance.weaponBookRootActive.gameObject.SetActive(true);
			MonoSingleton<UIManager>.Instance.weaponBookRootActive.Open();
		});
		this.buttons[3].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			MonoSingleton<UIManager>.Instance.Rule();
		});
		this.buttons[4].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			Application.Quit();
		});
		this.buttons[5].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			MonoSingleton<MainCameraActive>.Instance.Horizontal();
			MonoSingleton<GameManager>.Instance.StartNetWait(NetModeEnum.sever);
		});
		this.buttons[6].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			MonoSingleton<MainCameraActive>.Instance.Horizontal();
			MonoSingleton<GameManager>.Instance.StartNetWait(NetModeEnum.client);
		});
		this.buttons[7].button.onClick.AddListener(delegate()
		{
			MonoSingleton<AudioManager>.Instance.PlayAudio(0);
			this.BackMainMenu();
		});
	}


	private void StartChallenge()
	{
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		MonoSingleton<GameManager>.Instance.StartGame();
	}


	private void BackMainMenu()
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			if (i <= 4)
			{
				this.buttons[i].gameObject.SetActive(true);
				this.buttons[i].Show();
			}
			else
			{
				this.buttons[i].gameObject.SetActive(false);
			}
		}
	}


	private void StartNetSelect()
	{
		// Stops a running main-menu reveal so it cannot reactivate buttons 0 to 4 over the
		// submenu.
		base.StopAllCoroutines();
		for (int i = 0; i < this.buttons.Length; i++)
		{
			if (i <= 4)
			{
				this.buttons[i].gameObject.SetActive(false);
			}
			else
			{
				this.buttons[i].gameObject.SetActive(true);
				this.buttons[i].Show();
			}
		}
	}


	private void DisAllButton()
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i].gameObject.SetActive(false);
		}
	}


	private void StartWeaponBook()
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i].gameObject.SetActive(false);
		}
	}


	public void ShowMainMenu()
	{
		this.DisAllButton();
		// A previous reveal is stopped first, so two runs never toggle the same buttons in turn.
		if (this.showmaincor != null)
		{
			base.StopCoroutine(this.showmaincor);
		}
		this.showmaincor = base.StartCoroutine(this.ShowMainMenuCor());
	}


	private IEnumerator ShowMainMenuCor()
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			if (i <= 4)
			{
				this.buttons[i].gameObject.SetActive(true);
				this.buttons[i].Show();
			}
			else
			{
				this.buttons[i].gameObject.SetActive(false);
			}
			// The 0.5 s wait follows every button, hidden ones included, so eight buttons take 4 s
			// in all.
			yield return new WaitForSeconds(0.5f);
		}
		this.showmaincor = null;
	}
}
