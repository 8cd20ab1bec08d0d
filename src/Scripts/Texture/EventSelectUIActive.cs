/*
 * One option in a three-way event choice. Clicking it highlights it, slides it toward 50 units
 * left of its resting spot and reports its index to the root, which clears the other options
 * through DisClick. Update eases toward that offset, or back to rest, by 30 percent of the gap
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class EventSelectUIActive : MonoBehaviour {

    public EventSelectUIRootActive eventSelectUIRootActive;
    public Text text;
    public Image background;
    bool isOnClick = false;
    private Vector3 posLog;
    public Color f_color;
    public Color a_color;
    public Image image;
    // Use this for initialization
    void OnEnable () {
        // Re-enabling resets the highlight, so reopening the choice starts with nothing selected.
        isOnClick = false;
        text.color = Color.black;
        background.color = f_color;
        image.color = a_color;
    }
    void Start () {
        // Rest position is taken once, so the slide offset is always measured from where the
        // option was placed.
        posLog = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () {
        if(isOnClick){
            // From rest, the first frame moves 15 units (30 percent of 50), then 10.5, closing in
            // on the 50-unit offset.
            if(posLog.x-transform.localPosition.x<50){
                transform.localPosition = Vector3.Lerp(transform.localPosition,posLog - new Vector3(50,0,0),0.3f);
            }
        }
         if(!isOnClick){
             if(posLog.x-transform.localPosition.x>0){
                transform.localPosition = Vector3.Lerp(transform.localPosition,posLog,0.3f);
             }
        }
    }
    public void OnClick(int num){
        isOnClick = true;
        text.color = Color.white;
        background.color = a_color;
        image.color = Color.white;
         eventSelectUIRootActive.ClickActive(num);
    }
    public void DisClick(){
        isOnClick = false;
        text.color = Color.black;
        background.color = f_color;
        image.color = a_color;
    }
    public void SetText(string ss){
        text.text = ss;
    }
}
