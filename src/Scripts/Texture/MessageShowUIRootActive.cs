/*
 * Holds the three message panels (up, down, mid) for other code to reach.
 */
using UnityEngine;

public class MessageShowUIRootActive : MonoBehaviour {
    public MessageShowActive message_up;
    public MessageShowActive message_down;
    public MessageShowActive message_mid;

}
