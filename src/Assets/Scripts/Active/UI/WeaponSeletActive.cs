/*
 * One selectable weapon card in the pick panel. Clicking it highlights the card with a_color and
 * white text and reports its slot number to the root, which deselects the other cards. Update
 * eases a selected card 50 units left of the position recorded in Start, and eases it back once
 * DisClick clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSeletActive : MonoBehaviour
{
    public WeaponSeletRootActive weaponSeletRootActive;
    public Text text;
    public Image background;
    public Image weaponImage;
    bool isOnClick;
    /// <summary>
    /// Resting local position, captured once in Start; both slide targets are measured from it.
    /// </summary>
    Vector3 posLog;
    public Color f_color;
    public Color a_color;
    void OnEnable()
    {
        isOnClick = false;
        text.color = Color.black;
        background.color = f_color;
    }
    // Start is called before the first frame update
    void Start()
    {
        posLog = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOnClick)
        {
            // Each frame moves 30% of the remaining distance toward the offset target, so the
            // motion slows as it nears 50 units.
            if (posLog.x - transform.localPosition.x < 50)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, posLog - new Vector3(50, 0, 0), 0.3f);
            }
        }
        if (!isOnClick)
        {
            if (posLog.x - transform.localPosition.x > 0)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, posLog, 0.3f);
            }
        }
    }


    public void OnClick(int num)
    {
        isOnClick = true;

        text.color = Color.white;
        background.color = a_color;
       
        // The root stores this slot number and calls DisClick on the other two cards.
        weaponSeletRootActive.ClickActive(num);

    }

    public void DisClick()
    {
        isOnClick = false;
        text.color = Color.black;
        background.color = f_color;
    }

    public void SetImage(Sprite weaponSprite)
    {
        weaponImage.sprite = weaponSprite;
    }

    public void SetText(string ss)
    {
        text.text = ss;
    }
}
