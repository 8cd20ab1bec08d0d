using UnityEngine;
using UnityEngine.UI;

public class ErrorUIActive : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // The popup destroys itself 5 seconds after Start.
        Destroy(gameObject, 5f);
	}
}
