using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal icon: its picture, and the description that the menu shows when the icon is pressed.
/// text holds the Counter_ that shows the goal's count.
/// </summary>
public class TargetGUI : MonoBehaviour
{
    public GameObject text;
    private string description;

    public void SetSprite(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
    }

    public void SetDescription(string description)
    {
        this.description = description;
    }

    // マップのメニューでアイコンを押すと目標の詳細を表示
    public void Call_OpenTargetDetails()
    {
        SingletonMB<Dialog_Manager>.Instance.Get_showDialog().GetComponent<Dialog_MenuPlay>().Call_OpenTargetDetails(GetComponent<Image>().sprite, description);
    }
}
