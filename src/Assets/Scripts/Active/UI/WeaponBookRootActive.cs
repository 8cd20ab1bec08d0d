/*
 * Shows a paged weapon encyclopedia three entries at a time. Open turns the saved weapons into a
 * list of data indices, then fills the three slots starting at index 1. Next and Last refill the
 * slots from there. curIndex always holds the next data index to show, so after any page fill it
 * is one past the last slot's index. The up and down arrows are switched by comparing curIndex
 * with weapons_count. BackToMainMenu resets the slots to placeholders and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponBookRootActive : MonoBehaviour
{
    public Image[] images;
    public Text[] weapons_name;
    public Text[] weapons_brief;
    public Text[] weapons_detail;
    /// <summary>
    /// Next data index to display; Next reads from it directly and Last rewinds it, so every page
    /// fill must leave it one past the page.
    /// </summary>
    int curIndex;
    SaveData saveData;
    /// <summary>
    /// Data indices, not enum values, of the weapons listed in the save data; a slot whose index is
    /// missing here shows "No Data".
    /// </summary>
    List<int> weapsIndex;
    public GameObject arrow_up;
    public GameObject arrow_down;

    /// <summary>
    /// Highest valid index into WeaponData.GetData(), not the array length.
    /// </summary>
    int weapons_count;

    public void Open()
    {
        // Subtracting one makes this the last usable index, so curIndex > weapons_count means
        // nothing remains to show.
        weapons_count = WeaponData.GetData().Length - 1;
        weapsIndex = new List<int>();
        arrow_up.SetActive(false);
        arrow_down.SetActive(true);
        saveData = MonoSingleton<SourceManager>.Instance.LoadSaveData();
        foreach (WeaponEnum weapon in saveData.weapons)
        {
            // Each saved enum is mapped through the weapon dictionary to the same index space that
            // curIndex walks.
            weapsIndex.Add(WeaponData.GetWeaponDic()[weapon]);
        }

        // Starting at 1 means index 0 of GetData() is never shown on any page.
        curIndex = 1;
        for (int i = 0; i < 3; i++)
        {
            if (weapsIndex.Contains(curIndex))
            {
                string weaponName = WeaponData.GetData()[curIndex];
                string info = MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(weaponName);
                // The info string is split on the full-width comma: part 0 is the name and part 1
                // the brief, so text with no such comma throws on strs[1].
                string[] strs = info.Split('，');
                images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon(weaponName);
                weapons_name[i].text = strs[0];
                weapons_brief[i].text = strs[1];
                weapons_detail[i].text = MonoSingleton<SourceManager>.Instance.LoadWeaponDetail(weaponName);
                curIndex++;
            }
            else
            {
                images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
                weapons_name[i].text = "No Data";
                weapons_brief[i].text = "No Data";
                weapons_detail[i].text = "No Data";
                curIndex++;
            }


        }
        // With weapons_count 3, the first page leaves curIndex at 4, which is past the end, so the
        // down arrow is hidden.
        if (curIndex > weapons_count)
            arrow_down.SetActive(false);

    }

    public void Last()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(0);
        MonoSingleton<MainCameraActive>.Instance.Vertical();

        // Rewinds six: three for the page now shown and three for the page before it. Showing 4..6
        // leaves curIndex 7, which drops to 1 and is refilled as 1..3.
        curIndex -= 6;
        if(curIndex < weapons_count)
        {
            arrow_down.SetActive(true);
        }
           
        // Only the first page starts below 3, so the up arrow goes away there.
        if (curIndex < 3)
        {
            arrow_up.SetActive(false);
        }
           
        for (int i = 0; i < 3; i++)
        {
            // Checked per slot as curIndex climbs; it is above 3 only on pages after the first.
            if(curIndex > 3)
            {
                arrow_up.SetActive(true);
            }
            if (weapsIndex.Contains(curIndex))
            {
                string weaponName = WeaponData.GetData()[curIndex];
                string info = MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(weaponName);
                string[] strs = info.Split('，');
                images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon(weaponName);
                weapons_name[i].text = strs[0];
                weapons_brief[i].text = strs[1];
                weapons_detail[i].text = MonoSingleton<SourceManager>.Instance.LoadWeaponDetail(weaponName);
                curIndex++;
            }
            else
            {
                // Indices past the end of the data are left blank rather than "No Data", and the
                // down arrow is hidden because no further page exists.
                if(curIndex > weapons_count)
                {
                    images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
                    arrow_down.SetActive(false);
                    weapons_name[i].text = string.Empty;
                    weapons_brief[i].text = string.Empty;
                    weapons_detail[i].text = string.Empty;
                }
                else
                {
                    images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
                    weapons_name[i].text = "No Data";
                    weapons_brief[i].text = "No Data";
                    weapons_detail[i].text = "No Data";
                }
                curIndex++;
            }
        }
    }

    public void Next()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(0);
        MonoSingleton<MainCameraActive>.Instance.Vertical();
        // Already at the end, so the page stays as it is; only the sound and camera move happen.
        if (curIndex > weapons_count)
            return;
        for (int i = 0; i < 3; i++)
        {
            if (curIndex > 3)
            {
                arrow_up.SetActive(true);
            }
            if (weapsIndex.Contains(curIndex))
            {
                string weaponName = WeaponData.GetData()[curIndex];
                string info = MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(weaponName);
                string[] strs = info.Split('，');
                images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon(weaponName);
                weapons_name[i].text = strs[0];
                weapons_brief[i].text = strs[1];
                weapons_detail[i].text = MonoSingleton<SourceManager>.Instance.LoadWeaponDetail(weaponName);
                curIndex++;
            }
            else
            {
                if (curIndex > weapons_count)
                {
                    images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
                    arrow_down.SetActive(false);
                    weapons_name[i].text = string.Empty;
                    weapons_brief[i].text = string.Empty;
                    weapons_detail[i].text = string.Empty;
                }
                else
                {
                    images[i].sprite = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
                    weapons_name[i].text = "No Data";
                    weapons_brief[i].text = "No Data";
                    weapons_detail[i].text = "No Data";
                }
                curIndex++;
            }
        }
        if (curIndex > weapons_count)
            arrow_down.SetActive(false);
    }

    /// <summary>
    /// Slots are reset to the placeholder so no weapon text lingers for the next Open, which
    /// rebuilds everything anyway.
    /// </summary>
    public void BackToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(0);
        MonoSingleton<MainCameraActive>.Instance.Horizontal();
        Sprite none = MonoSingleton<SourceManager>.Instance.LoadWeapon("none");
        for (int i = 0; i < 3; i++)
        {
            images[i].sprite = none;
            weapons_name[i].text = "No Data";
            weapons_brief[i].text = "No Data";
            weapons_detail[i].text = "No Data";
        }
        gameObject.SetActive(false);
    }



}
