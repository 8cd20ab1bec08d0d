/*
 * Behaviour with empty Start and Update methods; it does nothing itself.
 */
using UnityEngine;

public class RuleUIRootActive : MonoBehaviour
{
	private void Start()
	{
	}


	private void Update()
	{
	}
}
