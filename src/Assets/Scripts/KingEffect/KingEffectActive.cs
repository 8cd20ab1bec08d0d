/*
 * Flies this effect object into a target transform along a curve. Then it parents the card's
 * RectTransform to the same target at its origin and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KingEffectActive : EffectActive
{
    public override void Active(Transform tarT, GameObject king)
    {
        base.Active(tarT, king);
        StartCoroutine(MoveCor(tarT, king.GetComponent<RectTransform>()));
    }

    IEnumerator MoveCor(Transform tarT, RectTransform king)
    {
        transform.SetParent(tarT);
        // Speed starts at 0.1 and gains 0.01 per 0.02 s step, so the Slerp fraction reaches 1.0
        // after 90 steps at most. The loop ends once the object is within 5 units of the target.
        float speed = 0.1f;
        while(Vector3.Distance(transform.localPosition, Vector3.zero) > 5f)
        {
            speed += 0.01f;
            // Slerping around a centre set halfway in and 0.8 lower bends the path into an arc.
            // The up vector keeps pointing at the target.
            Vector3 center = transform.localPosition / 2 - new Vector3(0, 0.8f, 0);
            transform.up = Vector3.Normalize(Vector3.zero - transform.localPosition);
            transform.localPosition = Vector3.Slerp(transform.localPosition - center, Vector3.zero - center, speed);
            transform.localPosition += center;
            yield return new WaitForSeconds(0.02f);
        }
        king.SetParent(tarT);
        king.localPosition = Vector3.zero;
        Destroy(gameObject);
    }
}
