using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal's count on its Text. GameControl names the object after what it counts; "MapTarget" (the menu's goal icon)
/// shows the goal's total.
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
        }
    }
}
