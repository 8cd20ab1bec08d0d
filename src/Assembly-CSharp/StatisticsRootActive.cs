/*
 * Plays the end-of-match report as a typewriter screen and records the outcome in the shared save
 * data. StartStatistics picks the local win or loss sequence, and StartNetStatistice the networked
 * one. Each coroutine updates the save data and types text loaded through SourceManager at one
 * character per 0.02 s, appending match values after chosen lines. It then saves and blinks a
 * cursor forever. isLock is held through typing and saving, so GoOn, which stops the coroutine and
 * returns to the main menu, is ignored until the save is written.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsRootActive : MonoBehaviour
{
	public GameObject mask;


	public GameObject errorUI;


	public Transform parent;


	public GameObject InterFace;


	public Text InterText;


	/// <summary>
	/// True while a report is being typed and saved; GoOn does nothing while it is set.
	/// </summary>
	private bool isLock;


	private bool isOver;


	private string errorString = string.Empty;


	private void OnEnable()
	{
		// Hides the report panel and mask on every enable, so an earlier report is not visible
		// before a new sequence starts.
		this.InterFace.SetActive(false);
		this.mask.SetActive(false);
	}


	public void StartStatistics(GameData gameData, bool isWin)
	{
		if (!isWin)
		{
			base.StartCoroutine(this.TextShowCor_T(gameData));
		}
		else
		{
			base.StartCoroutine(this.TextShowCor_W(gameData));
		}
	}


	public void StartNetStatistice(GameData gameData, bool isWin)
	{
		if (isWin)
		{
			base.StartCoroutine(this.TextShowCor_Net_W(gameData));
		}
		else
		{
			base.StartCoroutine(this.TextShowCor_Net_T(gameData));
		}
	}


	private IEnumerator TextShowCor_Net_W(GameData gameData)
	{
		this.isLock = true;
		// Incremented before typing, so the red total on line index 2 already counts this match.
		MonoSingleton<GameManager>.Instance.saveData.net_win_num++;
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		this.InterFace.SetActive(true);
		this.mask.SetActive(true);
		string winss = MonoSingleton<SourceManager>.Instance.LoadTxt("net_win");
		print(winss);
		this.InterText.text = string.Empty;
		string[] wins = winss.Split('\n');
		int count = 0;
		// Each line gets a '>' prefix and then one character per 0.02 s, so a 25-character line
		// takes about half a second.
		while (count < wins.Length)
		{
			this.InterText.text += '>';
			int charcount = 0;
			while (charcount < wins[count].Length)
			{
				this.InterText.text += wins[count][charcount];
				charcount++;
				yield return new WaitForSeconds(0.02f);
			}
			// Lines at zero-based indices 2 and 3 end with the total net wins and losses, wrapped
			// in red rich-text tags.
			if (count == 2)
			{
				this.InterText.text += "<color=red>" + MonoSingleton<GameManager>.Instance.saveData.net_win_num + "</color>";
			}
			if (count == 3)
			{
				this.InterText.text += "<color=red>" + MonoSingleton<GameManager>.Instance.saveData.net_lose_num + "</color>";
			}
			this.InterText.text += '\n';
			count++;
		}
		// Removes the newline added after the last line. At least '>' and '\n' are always present,
		// so the text is never empty here.
		this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
		// The save is written before the lock is released, so GoOn cannot leave before the new
		// totals are stored.
		MonoSingleton<SourceManager>.Instance.SavesaveData(MonoSingleton<GameManager>.Instance.saveData);
		this.isLock = false;
		// Blinks an underscore cursor, shown for 0.5 s and hidden for 0.5 s, without end; only
		// StopAllCoroutines in GoOn stops it.
		for (;;)
		{
			this.InterText.text += '_';
			yield return new WaitForSeconds(0.5f);
			this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
			yield return new WaitForSeconds(0.5f);
		}
	}


	private IEnumerator TextShowCor_Net_T(GameData gameData)
	{
		this.isLock = true;
		// Same steps as the net win report, but counts a loss and types the "net_lose" text. Both
		// totals still go on line indices 2 and 3.
		MonoSingleton<GameManager>.Instance.saveData.net_lose_num++;
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		this.InterFace.SetActive(true);
		this.mask.SetActive(true);
		string winss = MonoSingleton<SourceManager>.Instance.LoadTxt("net_lose");
		this.InterText.text = string.Empty;
		string[] wins = winss.Split('\n');
		int count = 0;
		while (count < wins.Length)
		{
			this.InterText.text += '>';
			int charcount = 0;
			while (charcount < wins[count].Length)
			{
				this.InterText.text += wins[count][charcount];
				charcount++;
				yield return new WaitForSeconds(0.02f);
			}
			if (count == 2)
			{
				this.InterText.text += "<color=red>" + MonoSingleton<GameManager>.Instance.saveData.net_win_num + "</color>";
			}
			if (count == 3)
			{
				this.InterText.text += "<color=red>" + MonoSingleton<GameManager>.Instance.saveData.net_lose_num + "</color>";
			}
			this.InterText.text += '\n';
			count++;
		}
		this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
		MonoSingleton<SourceManager>.Instance.SavesaveData(MonoSingleton<GameManager>.Instance.saveData);
		this.isLock = false;
		for (;;)
		{
			this.InterText.text += '_';
			yield return new WaitForSeconds(0.5f);
			this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
			yield return new WaitForSeconds(0.5f);
		}
	}


	private IEnumerator TextShowCor_W(GameData gameData)
	{
		this.isOver = false;
		this.isLock = true;
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		// isClear is set only when no network mode is active.
		if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
		{
			MonoSingleton<GameManager>.Instance.saveData.isClear = true;
		}
		this.InterFace.SetActive(true);
		this.mask.SetActive(true);
		string winss = MonoSingleton<SourceManager>.Instance.LoadTxt("win");
		this.InterText.text = string.Empty;
		// Integer division drops partial hundreds of damage: 3 defeated enemies and 250 damage
		// give (3 + 2) * 10 = 50.
		int jinyan = (gameData.defeateEnemyCount + gameData.plaeyrDemage / 100) * 10;
		MonoSingleton<GameManager>.Instance.saveData.jinyan += jinyan;
		// Level is one plus each full 100 of accumulated jinyan, so 250 gives level 3.
		int lv = (int)Mathf.Floor(MonoSingleton<GameManager>.Instance.saveData.jinyan / 100) + 1;
		bool repackage = false;
		string thewaepon = string.Empty;
		// Only a rise in level calls WeaponData.WeaponUnLuck. At most one weapon is added per
		// report, however many levels were gained.
		if (MonoSingleton<GameManager>.Instance.saveData.lv < lv)
		{
			repackage = true;
			WeaponEnum weaponEnum = WeaponData.WeaponUnLuck();
			if (weaponEnum != WeaponEnum.none)
			{
				// Grows the saved weapons array by one, copying the old entries and putting the
				// new weapon last.
				WeaponEnum[] array = new WeaponEnum[MonoSingleton<GameManager>.Instance.saveData.weapons.Length + 1];
				for (int i = 0; i < array.Length - 1; i++)
				{
					array[i] = MonoSingleton<GameManager>.Instance.saveData.weapons[i];
				}
				array[array.Length - 1] = weaponEnum;
				MonoSingleton<GameManager>.Instance.saveData.weapons = array;
				thewaepon = WeaponData.GetWeaponString(weaponEnum);
			}
		}
		MonoSingleton<GameManager>.Instance.saveData.lv = lv;
		string[] wins = winss.Split('\n');
		int count = 0;
		while (count < wins.Length)
		{
			this.InterText.text += '>';
			int charcount = 0;
			while (charcount < wins[count].Length)
			{
				this.InterText.text += wins[count][charcount];
				charcount++;
				yield return new WaitForSeconds(0.02f);
			}
			if (count == 2)
			{
				this.InterText.text += gameData.defeateEnemyCount;
			}
			if (count == 3)
			{
				this.InterText.text += gameData.playerGetKings;
			}
			if (count == 4)
			{
				this.InterText.text += gameData.plaeyrDemage;
			}
			if (count == 5)
			{
				this.InterText.text += jinyan;
			}
			if (count == 6)
			{
				this.InterText.text += lv;
			}
			if (count == 7)
			{
				if (!repackage)
				{
					this.InterText.text += "none";
				}
				else
				{
					this.InterText.text += thewaepon;
				}
			}
			this.InterText.text += '\n';
			count++;
			yield return new WaitForSeconds(0.02f);
		}
		this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
		MonoSingleton<SourceManager>.Instance.SavesaveData(MonoSingleton<GameManager>.Instance.saveData);
		this.isLock = false;
		for (;;)
		{
			this.InterText.text += '_';
			yield return new WaitForSeconds(0.5f);
			this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
			yield return new WaitForSeconds(0.5f);
		}
	}


	private IEnumerator TextShowCor_T(GameData gameData)
	{
		this.isOver = true;
		this.isLock = true;
		// Loss report: the camera error effect runs while 40 errorUI copies appear under parent at
		// random local positions. Their x runs from -400 to 399 and their y from -200 to 219.
		MonoSingleton<MainCameraActive>.Instance.ErrorEffect();
		int count = 0;
		float add = 0f;
		while (count < 40)
		{
			GameObject uigo = UnityEngine.Object.Instantiate<GameObject>(this.errorUI, this.parent);
			uigo.transform.localPosition = new Vector3(UnityEngine.Random.Range(-400, 400), UnityEngine.Random.Range(-200, 220), 0f);
			// The delay shrinks by 0.07 s per copy: 0.5, 0.43, 0.36 and so on. From the ninth copy
			// on, the computed value is negative.
			yield return new WaitForSeconds(0.5f - add);
			add += 0.07f;
			count++;
		}
		yield return new WaitForSeconds(1f);
		MonoSingleton<MainCameraActive>.Instance.StopErrorEffect();
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		// Unlike the win paths, the mask is not activated here.
		this.InterFace.SetActive(true);
		count = 0;
		string errorss = MonoSingleton<SourceManager>.Instance.LoadTxt("error");
		this.InterText.text = string.Empty;
		bool repackage = false;
		// A loss adds a flat 5 to the enemy count: 3 enemies and 250 damage give (3 + 5 + 2) * 10
		// = 100.
		int jinyan = (gameData.defeateEnemyCount + 5 + gameData.plaeyrDemage / 100) * 10;
		MonoSingleton<GameManager>.Instance.saveData.jinyan += jinyan;
		int lv = (int)Mathf.Floor(MonoSingleton<GameManager>.Instance.saveData.jinyan / 100) + 1;
		string thewaepon = string.Empty;
		if (MonoSingleton<GameManager>.Instance.saveData.lv < lv)
		{
			repackage = true;
			WeaponEnum weaponEnum = WeaponData.WeaponUnLuck();
			if (weaponEnum != WeaponEnum.none)
			{
				WeaponEnum[] array = new WeaponEnum[MonoSingleton<GameManager>.Instance.saveData.weapons.Length + 1];
				for (int i = 0; i < array.Length - 1; i++)
				{
					array[i] = MonoSingleton<GameManager>.Instance.saveData.weapons[i];
				}
				array[array.Length - 1] = weaponEnum;
				MonoSingleton<GameManager>.Instance.saveData.weapons = array;
				thewaepon = WeaponData.GetWeaponString(weaponEnum);
			}
		}
		MonoSingleton<GameManager>.Instance.saveData.lv = lv;
		string[] errorsss = errorss.Split('\n');
		while (count < errorsss.Length)
		{
			this.InterText.text += '>';
			int charcount = 0;
			while (charcount < errorsss[count].Length)
			{
				this.InterText.text += errorsss[count][charcount];
				charcount++;
				yield return new WaitForSeconds(0.02f);
			}
			if (count == 6)
			{
				this.InterText.text += gameData.defeateEnemyCount;
			}
			if (count == 7)
			{
				this.InterText.text += gameData.playerGetKings;
			}
			if (count == 8)
			{
				this.InterText.text += gameData.plaeyrDemage;
			}
			if (count == 9)
			{
				this.InterText.text += jinyan;
			}
			if (count == 10)
			{
				this.InterText.text += lv;
			}
			if (count == 11)
			{
				if (!repackage)
				{
					this.InterText.text += "none";
				}
				else
				{
					this.InterText.text += thewaepon;
				}
			}
			this.InterText.text += '\n';
			count++;
			yield return new WaitForSeconds(0.02f);
		}
		this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
		MonoSingleton<SourceManager>.Instance.SavesaveData(MonoSingleton<GameManager>.Instance.saveData);
		this.isLock = false;
		for (;;)
		{
			this.InterText.text += '_';
			yield return new WaitForSeconds(0.5f);
			this.InterText.text = this.InterText.text.Remove(this.InterText.text.Length - 1, 1);
			yield return new WaitForSeconds(0.5f);
		}
	}


	public void GoOn()
	{
		// Ignored while a report is still typing or saving. Afterwards it stops the cursor loop,
		// clears the text and returns to the main menu.
		if (this.isLock)
		{
			return;
		}
		base.StopAllCoroutines();
		this.InterText.text = string.Empty;
		MonoSingleton<MainCameraActive>.Instance.Horizontal();
		MonoSingleton<UIManager>.Instance.BackMainMenu();
	}
}
