/*
 * A base component with an empty virtual Active(target, card) that subclasses override to animate.
 */
using UnityEngine;


public class EffectActive : MonoBehaviour
{
    public virtual void Active(Transform tarT, GameObject king)
    {

    }
}
