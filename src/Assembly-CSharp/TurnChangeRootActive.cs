/*
 * Slides the turn panel's background between its starting local position, used on the player's
 * turn, and x = 0 otherwise. Each step eases 30% of the remaining distance every 0.02 s and snaps
 * once within 10 units. isPlayerTurn lets only one of NoPai or WantPai reach UIManager per turn,
 * because each one ends the turn.
 */
using System.Collections;
using UnityEngine;

public class TurnChangeRootActive : MonoBehaviour
{
	public GameObject button_want;


	public GameObject button_donwant;


	public Transform background;


	private Coroutine turnCor;


	private Vector3 backPos;


	private bool isPlayerTurn;


	private void OnEnable()
	{
		this.isPlayerTurn = false;
	}


	private void Start()
	{
		// backPos must be captured before TurnOver, whose coroutine reads it.
		this.backPos = this.background.localPosition;
		this.TurnOver();
	}


	private void OnDisable()
	{
		this.background.localPosition = new Vector3(0f, this.backPos.y, this.backPos.z);
	}


	public void TurnStart()
	{
		this.isPlayerTurn = true;
		// Stops every coroutine, not only turnCor, so a slide in progress cannot fight this one.
		base.StopAllCoroutines();
		this.turnCor = base.StartCoroutine(this.TurnStartCor());
	}


	public void TurnOver()
	{
		this.isPlayerTurn = false;
		if (this.turnCor != null)
		{
			base.StopCoroutine(this.turnCor);
		}
		this.turnCor = base.StartCoroutine(this.TurnOverCor());
	}


	private IEnumerator TurnStartCor()
	{
		// From 100 units away the distance goes 70, 49 and so on to about 8.2 after seven steps,
		// then the position snaps.
		while (Vector3.Distance(this.background.localPosition, this.backPos) > 10f)
		{
			this.background.localPosition = Vector3.Lerp(this.background.localPosition, this.backPos, 0.3f);
			yield return new WaitForSeconds(0.02f);
		}
		this.background.localPosition = this.backPos;
	}


	private IEnumerator TurnOverCor()
	{
		Vector3 pos = new Vector3(0f, this.backPos.y, this.backPos.z);
		while (Vector3.Distance(this.background.localPosition, pos) > 10f)
		{
			this.background.localPosition = Vector3.Lerp(this.background.localPosition, pos, 0.3f);
			yield return new WaitForSeconds(0.02f);
		}
		this.background.localPosition = pos;
	}


	public void NoPai()
	{
		if (!this.isPlayerTurn)
		{
			return;
		}
		MonoSingleton<AudioManager>.Instance.PlayAudio(1);
		MonoSingleton<UIManager>.Instance.DonWantPai();
		this.TurnOver();
	}


	public void WantPai()
	{
		if (!this.isPlayerTurn)
		{
			return;
		}
		MonoSingleton<AudioManager>.Instance.PlayAudio(1);
		MonoSingleton<UIManager>.Instance.WantPai();
		this.TurnOver();
	}
}
