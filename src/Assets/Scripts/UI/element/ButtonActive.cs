/*
 * Slides a UI button in from 20 units left of its resting spot and sets its label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonActive : MonoBehaviour {

    Coroutine showcor;
    public Text text;
    public string button_name;
    public Button button;
    private Vector3 pos;

	void Start () {
		
	}
	
	public void Show()
    {
        // Restores the resting spot before reading it again, so a restart mid-slide doesn't store
        // a shifted position.
        if (showcor != null)
        {
            StopCoroutine(showcor);
            transform.localPosition = pos;
        }
        pos = transform.localPosition;
        showcor = StartCoroutine(ShowCor());
    }

    IEnumerator ShowCor()
    {
        text.text = button_name;
        transform.localPosition -= new Vector3(20, 0, 0);
        while (Vector3.Distance(transform.localPosition, pos) > 0.5f)
        {
            // Closing 40% of the gap every 0.02 s takes 20 units below 0.5 after 8 steps.
            transform.localPosition = Vector3.Lerp(transform.localPosition, pos, 0.4f);
            yield return new WaitForSeconds(0.02f);
        }
        transform.localPosition = pos;
    }
}
