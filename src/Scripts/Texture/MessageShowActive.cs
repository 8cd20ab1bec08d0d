/*
 * Slides a one-line message panel 300 units right of its rest position, holds it one second and
 * slides it back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MessageShowActive : MonoBehaviour {
    public Text text;
    private Vector3 pos;
	// Use this for initialization
	void Start () {
        pos = transform.localPosition;
	}
    private Coroutine showcor;
    public void Show(string s)
    {
        // A new message interrupts the current one, and the slide resumes from wherever the panel
        // is, not from rest.
        if (showcor != null)
        {
            StopCoroutine(showcor);
        }
        showcor = StartCoroutine(showCor(s));
    }
    IEnumerator showCor(string s){
        text.text = ">" + s;
        Vector3 tar_pos = pos + new Vector3(300,0,0);
        // Moves 30 percent of the remaining gap per step on the way out and 40 percent on the way
        // back, stopping within 0.5 units.
        while(Vector3.Distance(transform.localPosition,tar_pos)>0.5f){
            transform.localPosition = Vector3.Lerp(transform.localPosition,tar_pos,0.3f);
            yield return new WaitForSeconds(0.02f);
        }
        //动画播放完
        yield return new WaitForSeconds(1f);
        while(Vector3.Distance(transform.localPosition,pos)>0.5f){
            transform.localPosition = Vector3.Lerp(transform.localPosition,pos,0.4f);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
