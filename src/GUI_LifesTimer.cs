/*
 * Each frame shows LIFEManager.ViewTime in the text, or, when that value equals the "Full "
 * marker, blanks the text and shows the Full object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_LifesTimer : MonoBehaviour {

    [SerializeField] private Text txt;

    [SerializeField] private GameObject Full;

    void Start () {

    }

    void Update () {

        if("Full " != LIFEManager.ViewTime){

            if(true == Full.activeSelf){
                Full.SetActive(false);
            }

            txt.text = LIFEManager.ViewTime;

        }else{
            if(false == Full.activeSelf){
                Full.SetActive(true);
            }

            txt.text = string.Empty;
        }

    }
}
