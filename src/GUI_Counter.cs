/*
 * Rewrites its Text every frame with the stored coin or life count, chosen by this GameObject's
 * name; any other name leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Counter : MonoBehaviour {

    [SerializeField] private Text txt;

    void Start () {
    
    }

    void Update () {

        switch(gameObject.name){
            case "GUI_Coin":
                txt.text = "" + PrefsManager.Instance.Load_GameCoin();
            break;

            case "GUI_Life":
                txt.text = "" + PrefsManager.Instance.Load_Life();
            break;
        }
    }
}
