/*
 * Shows one player's panel: head image, name, HP bar, hand count, up to five weapon icons and up
 * to eleven buff icons. Start collects the child Images of the buff and weapon roots into fixed
 * slot arrays. The methods fill slots in list order and reset the rest to an empty sprite.
 * buff_count tracks the next free buff slot so AddBuff can append after FreshenBuff.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class PlayerUIActive : MonoBehaviour {
    public HPUIActive hPUIActive;
    public Text handPaiText;
    public GameObject buffsRoot;
    public Image head;
    public GameObject weaponRoot;
    public Text name_s;
    private Image[] buffsList;
    private Sprite[] buffSprite;
    private Image[] weaponList;
    private int buff_count=0;
	// Use this for initialization
	void Start () {
        buffSprite = UIManager.Instance.buffSprites;
        // Slots are taken in hierarchy order; buffsRoot is expected to hold at most 11 child
        // Images and weaponRoot at most 5.
        buffsList = new Image[11];
        name_s.text = string.Empty;
        int i=0;
        
        foreach (Image im in buffsRoot.GetComponentsInChildren<Image> ())
        {
            buffsList[i] = im;
            i++;
        }
        weaponList = new Image[5];
        i = 0;
        foreach (Image im in weaponRoot.GetComponentsInChildren<Image>())
        {
            weaponList[i] = im;
            i++;
        }
	}
    public void InitPlayerInfo(string head_ss, string name, List<WeaponEnum> weapons, int Hp, List<BuffEnum> buffs,string  nm)
    {
        ChangeHead(head_ss);
        AddWeapons(weapons);
        FreshenBuff(buffs);
        name_s.text = nm;
    }
    public void AddWeapons(List<WeaponEnum> weapons)
    {
        int i = 0;
        foreach (WeaponEnum weapon in weapons)
        {
            // Maps the enum to an index through GetWeaponDic, looks up its entry in GetData and
            // loads that weapon's sprite; expects at most five weapons.
            weaponList[i].sprite = SourceManager.Instance.LoadWeapon(WeaponData.GetData()[WeaponData.GetWeaponDic()[weapon]]);
            i++;
        }
        // Remaining slots get the 'none' sprite so icons from an earlier loadout do not linger.
        Sprite sprite = SourceManager.Instance.LoadWeapon("none");
        for (; i < 5; i++)
        {
            weaponList[i].sprite = sprite;
        }
    }
    private void ChangeHead(string head_ss)
    {
        head.sprite = SourceManager.Instance.LoadHead(head_ss);
    }
    public void MaxHp(int hp,int atk)
    {
        hPUIActive.MaxHp(hp, atk);
    }
    public void ChangeHp(int hp,int atk)
    {
        // Clamped so a negative HP never gives the bar a negative width.
        if (hp < 0) hp = 0;
        hPUIActive.ChangeHP(hp, atk);
    }
    public void FreshenBuff(List<BuffEnum> buffs)
    {
        int i=0;
        foreach(BuffEnum buff in buffs){
            // Index 0 of buffSprite serves as the empty slot, as the clearing loop below uses it.
            buffsList[i].sprite = buffSprite[BuffData.buffToInt[buff]];
            i++;
        }
        for (; i < buffsList.Length; i++)
        {
            buffsList[i].sprite = buffSprite[0];
        }
        // Example: two buffs fill slots 0 and 1, blank slots 2 to 10 and leave buff_count at 2, so
        // the next AddBuff writes slot 2.
        buff_count = buffs.Count;
    }
    public void AddBuff(BuffEnum buff)
    {
        // Appends at the next free slot; once 11 buffs are shown there is no free slot left.
        buffsList[buff_count].sprite = buffSprite[BuffData.buffToInt[buff]];
        buff_count++;
    }
    public void DeleteBuff()
    { }
    public void ChangeHandPaiNumber(int count){
        handPaiText.text = count.ToString();
    }
    public void WeaponsClear()
    {
        Sprite sprite = SourceManager.Instance.LoadWeapon("none");
        foreach(Image im in weaponList){
            im.sprite = sprite;
        }
    }
}
