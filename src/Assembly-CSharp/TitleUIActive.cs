/*
 * On each enable, types the 26-character title at one character per 0.02 s, about 0.5 s in all. It
 * also starts an endless greeting to the saved player name whose face changes for 0.5 s every 4 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TitleUIActive : MonoBehaviour
{
	public Text titleText;


	public Text faceText;


	private Coroutine showcor;


	private string s = "WELCOME TO PROGRAM RECYCLE";


	private void OnEnable()
	{
		// Clearing old coroutines first keeps repeated enables from stacking greeting loops.
		base.StopAllCoroutines();
		base.StartCoroutine(this.showCor());
		base.StartCoroutine(this.lookCor(MonoSingleton<GameManager>.Instance.saveData.player_name));
	}


	public void LookSayHello(string name)
	{
	}


	private IEnumerator lookCor(string name)
	{
		this.faceText.text = "^_^ ：Hello " + name;
		for (;;)
		{
			yield return new WaitForSeconds(4f);
			this.faceText.text = "*_* ：Hello " + name;
			yield return new WaitForSeconds(0.5f);
			this.faceText.text = "^_^ ：Hello " + name;
		}
	}


	private IEnumerator showCor()
	{
		this.titleText.text = string.Empty;
		for (int i = 0; i < this.s.Length; i++)
		{
			this.titleText.text += this.s[i];
			yield return new WaitForSeconds(0.02f);
		}
	}
}
