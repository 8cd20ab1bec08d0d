/*
 * Flips a single clickable card image between a red back and a yellow face by rotating it about X
 * in 20-degree steps every 0.02 seconds. Turning it face up arms it. A click while armed, with the
 * shared game data showing the endrue unused and king_count_down above zero, flips it back, marks
 * it used and reports player1 to CardManager. Each flip stops any running flip first, so two
 * rotations cannot run at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EndrueLimbRootActive : MonoBehaviour {

    public Image image;
    bool isMyTurn = false;
    public bool isAwake = false;
    /// <summary>
    /// Starts the card face down, so it cannot be clicked until TurnToFace is called.
    /// </summary>
    public void Awaking(){
        isAwake = true;
        TurnToBack();
    }

    public void Sleep(){
        isAwake = false;
        // Deactivating the object also halts any flip in progress.
        gameObject.SetActive(false);
    }

    public void Click(){
        if (isMyTurn && !CardManager.Instance.gameData.isEndrueUsed && CardManager.Instance.gameData.king_count_down > 0) {
            TurnToBack ();
            isMyTurn = false;
            CardManager.Instance.gameData.isEndrueUsed = true;
            CardManager.Instance.EndrueCallBack (PlayerEnum.player1);
        }
    }


    

    public void TurnToFace(){
        StopAllCoroutines();
        isMyTurn = true;
        StartCoroutine(TurnToFaceCor());
    }
    private IEnumerator TurnToFaceCor(){
        // Turns the back away until the pitch falls to 70 degrees and swaps the colour to yellow
        // at that midpoint. It then keeps turning while the angle stays inside the 0–180 band, and
        // finally snaps to exactly zero so the 20-degree steps do not leave it tilted.
        while(image.transform.rotation.eulerAngles.x>70){
            image.transform.Rotate(new Vector3(90,0,0),-20);
            yield return new WaitForSeconds(0.02f);
        }
        image.color = Color.yellow;
        while(image.transform.rotation.eulerAngles.x>0 && image.transform.rotation.eulerAngles.x<180){
            image.transform.Rotate(new Vector3(90,0,0),-20);
            yield return new WaitForSeconds(0.02f);
        }
        image.transform.rotation = Quaternion.Euler(Vector3.zero);
    }
    public void TurnToBack(){
        StopAllCoroutines();
        isMyTurn = false;
        StartCoroutine(TurnToBackCor());
    }
    private IEnumerator TurnToBackCor(){
        // Mirror of the face turn: rotates forward to 110 degrees, turns red, then keeps going
        // while the pitch is at most 180.
        while(image.transform.rotation.eulerAngles.x<110){
            image.transform.Rotate(new Vector3(90,0,0),20);
            yield return new WaitForSeconds(0.02f);
        }
        image.color = Color.red;
        while(image.transform.rotation.eulerAngles.x<=180){
            image.transform.Rotate(new Vector3(90,0,0),20);
            yield return new WaitForSeconds(0.02f);
        }
    }
} 
