/*
 * Sets up the intro shown before play. Its public methods play the ready and go sounds and start
 * the target or ready-go clips. Before the target clip plays, InitTargets hides every target icon,
 * then shows the one that matches the game's current target and fills the description from that
 * target's text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PrePlay : MonoBehaviour {

	[SerializeField]
	Animation PrePlayAnimation;
	[SerializeField]
	Text Descriptiontext;

	[SerializeField]
	GameObject ScoreObj;
	[SerializeField]
	GameObject BomObj;
	[SerializeField]
	GameObject CollectObj;
	[SerializeField]
	GameObject ItemsObj;
	[SerializeField]
	GameObject BlocksObj;
	[SerializeField]
	GameObject CagesObj;
	
	void OnEnable () {
	}
	
	public void PLaySound_Ready(){
		SoundBase.Instance.PlaySound(SoundBase.Instance.SE_Ready);
	}
	
	public void PLaySound_go(){
		SoundBase.Instance.PlaySound(SoundBase.Instance.SE_go);
	}
	
	public void Animation_Target()
	{
		InitTargets();
		PrePlayAnimation.Play( "StartTarget" );
	}

	public void Animation_ReadyGo()
	{
		PrePlayAnimation.Play( "ReadyGo" );
	}

	/// <summary>
	/// Any exception, such as an unassigned field or a description list with fewer than six
	/// entries, is only logged, so the panel can be left partly set.
	/// </summary>
	void InitTargets()
	{
		try{
			Descriptiontext.text = string.Empty;

			ScoreObj.SetActive(false);
			BomObj.SetActive(false);
			CollectObj.SetActive(false);
			ItemsObj.SetActive(false);
			BlocksObj.SetActive(false);
			CagesObj.SetActive(false);

			// The description indices do not follow case order: blocks uses 1, cages 4 and bombs
			// 5. An unlisted target leaves the text empty.
			switch (SingletonMB<GameControl>.Instance.target) {
			case Target.SCORE:
				ScoreObj.SetActive(true);
				// "%n" becomes the required score, so "Get %n" with 5000 gives "Get 5000".
				Descriptiontext.text =  SingletonMB<GameControl>.Instance.targetDiscriptions [0]
					.Replace ("%n", string.Empty + LevelManager.Instance.GetScoresOfTargetStars ());
				break;
			case Target.BOMBS:
				BomObj.SetActive(true);
				Descriptiontext.text = SingletonMB<GameControl>.Instance.targetDiscriptions[5];
				break;
			case Target.COLLECT:
				CollectObj.SetActive(true);
				Descriptiontext.text = SingletonMB<GameControl>.Instance.targetDiscriptions[2];
				break;
			case Target.ITEMS:
				ItemsObj.SetActive(true);
				Descriptiontext.text = SingletonMB<GameControl>.Instance.targetDiscriptions[3];
				break;
			case Target.BLOCKS:
				BlocksObj.SetActive(true);
				Descriptiontext.text = SingletonMB<GameControl>.Instance.targetDiscriptions[1];
				break;
			case Target.CAGES:
				CagesObj.SetActive(true);
				Descriptiontext.text = SingletonMB<GameControl>.Instance.targetDiscriptions[4];
				break;
			}

			// Each "@" becomes a line break.
			Descriptiontext.text = Descriptiontext.text.Replace("@",Environment.NewLine);

		}catch(Exception e){
			Debug.Log("ERROR PrePlay InitTargets"+e);
		}
	}
}
