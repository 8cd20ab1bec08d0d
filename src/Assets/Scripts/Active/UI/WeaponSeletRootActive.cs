/*
 * Runs the three-choice weapon pick panel. StartWeaponSelect takes given choices, and
 * SelectWeaponByEvent draws them from WeaponData.RandomWeapon for player1; either one fills the
 * three cards and shows the panel, and isEvent records which path was used. ClickActive stores the
 * chosen slot and shows the confirm button. ClickOk applies the choice: the normal path hands it
 * to UIManager, and the event path adds it to player1, refreshes that player's UI and resumes the
 * game. In a network mode it also sends the choice before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSeletRootActive : MonoBehaviour
{
    /// <summary>
    /// Indexed at 0..2 by both fill loops and by num, so it needs at least three entries.
    /// </summary>
    WeaponEnum[] weapons;
    public WeaponSeletActive[] weaponsActive;
    public GameObject background;
    public GameObject mask;
    public GameObject button;
    /// <summary>
    /// Slot chosen by ClickActive and read by ClickOk to pick from weapons.
    /// </summary>
    int num;
    int weaponIndex;
    Coroutine showcor;
    Vector3 infoPos;

    /// <summary>
    /// Decides in ClickOk whether the choice goes to UIManager or is added directly to player1.
    /// </summary>
    bool isEvent;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void StartWeaponSelect(WeaponEnum[] weaponEnums)
    {
        isEvent = false;
        weapons = weaponEnums;
        for (int i = 0; i < 3; i++)
        {
            // Enum to data index to name lookup; that name is the key for both the sprite and the
            // info text.
            weaponsActive[i].SetImage(MonoSingleton<SourceManager>.Instance.LoadWeapon(
                        WeaponData.GetData()[WeaponData.GetWeaponDic()[weapons[i]]]));
            weaponsActive[i].SetText(MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(
                        WeaponData.GetData()[WeaponData.GetWeaponDic()[weapons[i]]]));
        }

        mask.SetActive(true);
        background.SetActive(true);
    }

    public void ClickActive(int num)
    {
        this.num = num;
        button.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            if (num != i)
            {
                weaponsActive[i].DisClick();
            }
        }
    }

    public void ClickOk()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(1);

        if (!isEvent)
        {
            MonoSingleton<UIManager>.Instance.WeaponSelectOK(weapons[num]);

        }
        else
        {
            WeaponData.weaponAdd(MonoSingleton<CardManager>.Instance.gameData.player1, weapons[num]);
            MonoSingleton<UIManager>.Instance.player1UIActive.
                AddWeapons(MonoSingleton<CardManager>.Instance.gameData.player1.weapons);
            MonoSingleton<GameManager>.Instance.GoOn();
        }


        if (MonoSingleton<NetManager>.Instance.curNetModeEnum != NetModeEnum.none)
        {
            // The message carries the data index from the weapon dictionary, not the enum value,
            // after "weapon:".
            MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.active,
                "weapon:" + WeaponData.GetWeaponDic()[weapons[num]]));
        }
        // The button is hidden together with the panel so the next selection requires a fresh
        // click.
        button.SetActive(false);
        mask.SetActive(false);
        background.SetActive(false);
    }

    public void SelectWeaponByEvent()
    {
        isEvent = true;
        mask.SetActive(true);
        background.SetActive(true);
        // The three choices come from RandomWeapon, given player1's current weapon list.
        weapons = WeaponData.RandomWeapon(MonoSingleton<CardManager>.Instance.gameData.player1.weapons);
        for (int i = 0; i < 3; i++)
        {
            weaponsActive[i].SetImage(MonoSingleton<SourceManager>.Instance.LoadWeapon(
                        WeaponData.GetData()[WeaponData.GetWeaponDic()[weapons[i]]]));
            weaponsActive[i].SetText(MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(
                        WeaponData.GetData()[WeaponData.GetWeaponDic()[weapons[i]]]));
        }
    }

}
