/*
 * Shows the help pages only on stage 1. During play there, it shows the hand while a chain of
 * three neighbouring pieces of one colour, none of them an ingredient, is on the board and nothing
 * is being dragged or cleared.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 最初のステージのチュートリアル.
/// 説明ページ(Tutorial)を出し、プレイ中は作れるチェーンを手(HandTutorial)でなぞって見せる.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	[SerializeField] GameObject Pages;	//説明ページ
	[SerializeField] GameObject Hand;	//手

	void Start()
	{
		Pages.SetActive(1 == GlobalData.StageLevel);
	}

	void Update()
	{
		// 最初のステージのプレイ中、なぞっていない間だけ手を出す.
		LevelManager lm = LevelManager.THIS;
		if (1 != GlobalData.StageLevel || lm.gameStatus != GameState.Playing || lm.DragBlocked || 0 < lm.destroyAnyway.Count)
		{
			Hand.SetActive(false);
		}
		else if (!Hand.activeSelf && 0 < GetItemsPositions().Length)
		{
			// The board is searched only while the hand is hidden; once shown, the hand stays
			// until one of the conditions above hides it.
			Hand.SetActive(true);
		}
	}

	/// <summary>
	/// 作れるチェーン(同じ色で隣り合う3つ)の盤上の位置. 無ければ空.
	/// </summary>
	public Vector3[] GetItemsPositions()
	{
		List<Item> items = LevelManager.THIS.GetItems().FindAll(x => x.currentType != ItemsTypes.INGREDIENT);
		foreach (Item first in items)
		{
			List<Item> chain = new List<Item> { first };
			// The chain grows greedily from each start piece, keeping the first match found even
			// if it leads nowhere; after a dead end the next start piece is tried.
			while (chain.Count < 3)
			{
				Item last = chain[chain.Count - 1];
				// なぞる時と同じく、2.0未満なら隣.
				Item next = items.Find(x => x.color == last.color && !chain.Contains(x) && Vector2.Distance(x.transform.position, last.transform.position) < 2.0f);
				if (null == next) break;
				chain.Add(next);
			}
			if (3 == chain.Count) return chain.ConvertAll(x => x.transform.position).ToArray();
		}
		return new Vector3[0];
	}
}
