/*
 * Flippable want-card button found as the child named "Want". TurnStart rotates it face-up in
 * 20-degree steps every 0.02 s, restores its original color and only then enables clicks. TurnEnd
 * rotates it away and tints it red. A click while enabled clears isMyTurn and tells UIManager that
 * the player's turn is over and a card is wanted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WantPaiActive : MonoBehaviour
{
	private Button button;


	private bool isMyTurn;


	private RectTransform want;


	private RectTransform wannot;


	private Image image;


	private Color can_color;


	private void Start()
	{
		// Requires a child named "Want" with Button and Image components; otherwise the lines
		// after the loop throw.
		foreach (RectTransform rectTransform in base.GetComponentsInChildren<RectTransform>())
		{
			if (rectTransform.name == "Want")
			{
				this.want = rectTransform;
			}
			if (rectTransform.name == "Wannot")
			{
				this.wannot = rectTransform;
			}
		}
		this.button = this.want.gameObject.GetComponent<Button>();
		this.image = this.want.GetComponent<Image>();
		// Captured before TurnToBack tints the image red, so TurnToFace can put the color back.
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
		MonoSingleton<UIManager>.Instance.WantPai();
	}


	public void TurnEnd()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.TurnToBack());
	}


	public void TurnStart()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.TurnToFace());
	}


	private IEnumerator TurnToBack()
	{
		while (this.want.rotation.eulerAngles.x < 70f)
		{
			this.want.Rotate(Vector3.right, 20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.want.GetComponent<Image>().color = Color.red;
		while (this.want.rotation.eulerAngles.x <= 180f)
		{
			this.want.Rotate(Vector3.right, 20f);
			yield return new WaitForSeconds(0.02f);
		}
	}


	private IEnumerator TurnToFace()
	{
		while (this.want.rotation.eulerAngles.x > 110f)
		{
			this.want.Rotate(Vector3.right, -20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.want.GetComponent<Image>().color = this.can_color;
		while (this.want.rotation.eulerAngles.x > 0f)
		{
			this.want.Rotate(Vector3.right, -20f);
			yield return new WaitForSeconds(0.02f);
		}
		this.isMyTurn = true;
	}
}
