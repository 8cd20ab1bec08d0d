/*
 * Drives a scripted rules demonstration through UIManager. GoOn builds a fresh GameData from the
 * "player" and "npc_01" player data. The other public methods each stage one step: dealing cards,
 * adding a card, granting a king or showing the weapon. Every object they instantiate goes into
 * record, so Close can destroy it and then hide the weapon. GoOn must run before any other method,
 * because record and gameData stay null until it does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuleRootActive : MonoBehaviour
{
	public Text player1scoretext;


	public Text player2scoretext;


	public GameObject pai;


	public GameObject king;


	public GameObject weapon;


	private GameData gameData;


	private List<GameObject> record;


	public void GoOn()
	{
		this.record = new List<GameObject>();
		MonoSingleton<UIManager>.Instance.EmptyPlayerScore();
		this.gameData = new GameData(MonoSingleton<SourceManager>.Instance.LoadPlayerData("player"), MonoSingleton<SourceManager>.Instance.LoadPlayerData("npc_01"));
	}


	public void PopDown()
	{
		MonoSingleton<AudioManager>.Instance.PlayAudio(2);
		int drawNumber = 1;
		// Card 1 goes to player1 and is counted in the *_down fields. Card 2 below goes to
		// player2, is counted in the *_up fields and is hidden with Hide.
		this.gameData.score_down += drawNumber;
		this.gameData.score_down_zero = drawNumber;
		PaiActive pai = UnityEngine.Object.Instantiate<GameObject>(MonoSingleton<CardManager>.Instance.pais[drawNumber]).GetComponent<PaiActive>();
		this.record.Add(pai.gameObject);
		MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player1, 1, pai);
		this.gameData.pai_count_down++;
		drawNumber = 2;
		this.gameData.score_up += drawNumber;
		this.gameData.score_up_zero = drawNumber;
		pai = UnityEngine.Object.Instantiate<GameObject>(MonoSingleton<CardManager>.Instance.pais[drawNumber]).GetComponent<PaiActive>();
		this.record.Add(pai.gameObject);
		MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player2, 1, pai);
		pai.Hide();
		this.gameData.pai_count_up++;
		MonoSingleton<UIManager>.Instance.FreshenPlayerScore(this.gameData);
	}


	public void SetScore()
	{
		MonoSingleton<UIManager>.Instance.FreshenPlayerScore(this.gameData);
	}


	public void SetPai()
	{
		MonoSingleton<AudioManager>.Instance.PlayAudio(2);
		this.gameData.FreshScore(4, PlayerEnum.player1);
		PaiActive pai = UnityEngine.Object.Instantiate<GameObject>(MonoSingleton<CardManager>.Instance.pais[4]).GetComponent<PaiActive>();
		this.record.Add(pai.gameObject);
		MonoSingleton<UIManager>.Instance.PopPai(PlayerEnum.player1, 2, pai);
		this.gameData.pai_count_down++;
	}


	public void SetKing()
	{
		this.gameData.playerGetKings++;
		// Random.Range with ints excludes the upper bound, so the index is always valid for a
		// non-empty list. With an empty kings list the index is 0 and the lookup throws.
		int num = UnityEngine.Random.Range(0, this.gameData.player1.kings.Count);
		num = this.gameData.player1.kings[num];
		GameObject kingobj = UnityEngine.Object.Instantiate<GameObject>(this.king);
		kingobj.SetActive(true);
		Image image = kingobj.GetComponent<Image>();
		image.sprite = MonoSingleton<UIManager>.Instance.kingSprites[num];
		image.raycastTarget = true;
		KingActive kingActive = KingBaseData.AddActive(num, kingobj);
		kingActive.meltMaterial = MonoSingleton<CardManager>.Instance.km;
		kingActive.KInfo.player = PlayerEnum.player1;
		this.record.Add(kingobj);
		// The king is placed at slot king_count_down before the counter is incremented, so the
		// first king takes slot 0.
		MonoSingleton<UIManager>.Instance.PopKing(false, this.gameData.king_count_down, kingobj);
		this.gameData.king_count_down++;
		MonoSingleton<UIManager>.Instance.PlayerDataFreshen(PlayerEnum.player1, this.gameData);
	}


	public void SetWeapon()
	{
		this.weapon.SetActive(true);
	}


	public void Close()
	{
		foreach (GameObject obj in this.record)
		{
			UnityEngine.Object.Destroy(obj);
		}
		this.weapon.SetActive(false);
	}
}
