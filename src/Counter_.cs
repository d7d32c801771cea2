using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal's count on its Text. GameControl names the object after what it counts; "MapTarget" (the menu's goal icon)
/// shows the goal's total, the others in play what is left: "CountIngr" of goal ingrTrackNumber, the blocks, cages and
/// bombs, the target score, and the moves or seconds ("Limit") and the score.
/// </summary>
public class Counter_ : MonoBehaviour
{
    public int totalCount;
    public int ingrTrackNumber;

    void Update()
    {
        switch (gameObject.name)
        {
            case "MapTarget":
                GetComponent<Text>().text = "x" + totalCount;
                break;
            case "CountIngr":
                GetComponent<Text>().text = "x" + SingletonMB<GameControl>.Instance.ingrTarget[ingrTrackNumber].count;
                break;
            case "TargetBlocksCount":
                GetComponent<Text>().text = "x" + SingletonMB<GameControl>.Instance.TargetBlocks;
                break;
            case "TargetCagessCount":
                GetComponent<Text>().text = "x" + SingletonMB<GameControl>.Instance.TargetCages;
                break;
            case "TargetBombssCount":
                GetComponent<Text>().text = "x" + Mathf.Max(0, SingletonMB<GameControl>.Instance.bombsCollect - SingletonMB<GameControl>.Instance.TargetBombs);
                break;
            case "TargetScoreCount":
                GetComponent<Text>().text = "" + LevelManager.THIS.GetScoresOfTargetStars();
                break;
            case "Limit":
                GetComponent<Text>().text = "" + SingletonMB<GameControl>.Instance.Limit;
                break;
            case "Score":
                GetComponent<Text>().text = "" + GameControl.Score;
                break;
        }
    }
}
