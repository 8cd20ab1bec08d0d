/*
 * Flippable end-turn button found as the child named "Can". TurnStart rotates it face-up in
 * 20-degree steps every 0.02 s, restores its original color and only then enables clicks. TurnEnd
 * rotates it away and tints it red. A click while enabled clears isMyTurn and tells UIManager that
 * the player's turn is over and no card is wanted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnOverActive : MonoBehaviour
{
	private Button button;


	private bool isMyTurn;


	private RectTransform can;


	private RectTransform cannot;


	private Image image;


	private Color can_color;


	private void Start()
	{
		// Requires a child named "Can" with Button and Image components; otherwise the lines after
		// the loop throw.
		foreach (RectTransform rectTransform in base.GetComponentsInChildren<RectTransform>())
		{
			if (rectTransform.name == "Can")
			{
				this.can = rectTransform;
			}
			if (rectTransform.name == "Cannot")
			{
				this.cannot = rectTransform;
			}
		}
		this.button = this.can.gameObject.GetComponent<Button>();
		this.image = this.can.GetComponent<Image>();
		// Captured before TurnToBack tints the image red, so TurnToFace can restore it.
		this.can_color = this.image.color;
		this.button.onClick.AddListener(this.TurnChange);
		this.isMyTurn = false;
		base.StartCoroutine(this.TurnToBack());
	}


	public void TurnChange()
	{
		if (this.isMyTurn)
		{
			this.TurnOver();
		}
	}


	public void TurnOver()
	{
		// isMyTurn is cleared only here, so repeated clicks reach UIManager once per turn.
		this.isMyTurn = false;
		MonoSingleton<UIManager>.Instance.PlayerTurnOver();
		MonoSingleton<UIManager>.Instance.DonWantPai();
	}


	public void TurnStart()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.TurnToFace());
	}


	public void TurnEnd()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.TurnToBack());
	}


	private IEnumerator TurnToBack()
	{
		while (this.can.rotation.eulerAngles.x < 70f)
		{
			this.can.Rotate(Vector3.right, 20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.can.GetComponent<Image>().color = Color.red;
		while (this.can.rotation.eulerAngles.x <= 180f)
		{
			this.can.Rotate(Vector3.right, 20f);
			yield return new WaitForSeconds(0.02f);
		}
	}


	private IEnumerator TurnToFace()
	{
		while (this.can.rotation.eulerAngles.x > 110f)
		{
			this.can.Rotate(Vector3.right, -20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.can.GetComponent<Image>().color = this.can_color;
		while (this.can.rotation.eulerAngles.x > 0f)
		{
			this.can.Rotate(Vector3.right, -20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.isMyTurn = true;
	}
}
