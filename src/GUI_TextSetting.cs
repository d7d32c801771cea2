/*
 * Once GameControl reports the level as loaded, rewrites this Text every frame. An object named
 * "TargetDescription" gets the description that matches the level's target type, and for any
 * object every "@" is stripped from the current text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_TextSetting : MonoBehaviour {

    [SerializeField] private Text txt;
    [HideInInspector]
    public int totalCount;
    private TargetGUI parentGUI;

    void Awake(){
        // Falls back to a Text on the same GameObject when none is assigned in the Inspector.
        if(null == txt)
            txt = GetComponent<Text>();
    }

    void Start () {

    }

    void Update () {
        
        if( SingletonMB< GameControl >.Instance.levelLoaded == false)
            return;

        TextSet();
    }

    private void TextSet(){
        switch( gameObject.name ){
            case "TargetDescription":

            if(SingletonMB< GameControl >.Instance.target == Target.SCORE){
                // Only score targets fill in a number, with "%n" replaced by star3. The other
                // targets take targetDiscriptions entries 1 to 5 unchanged, in the order BLOCKS,
                // COLLECT, ITEMS, CAGES, BOMBS.
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[0]).Replace("%n", "" + SingletonMB< GameControl >.Instance.star3);
            }else if(SingletonMB< GameControl >.Instance.target == Target.BLOCKS){
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[1]);
            }else if(SingletonMB< GameControl >.Instance.target == Target.COLLECT){
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[2]);
            }else if(SingletonMB< GameControl >.Instance.target == Target.ITEMS){
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[3]);
            }else if(SingletonMB< GameControl >.Instance.target == Target.CAGES){
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[4]);
            }else if(SingletonMB< GameControl >.Instance.target == Target.BOMBS){
                txt.text = (SingletonMB< GameControl >.Instance.targetDiscriptions[5]);
            }
            break;
        }
        txt.text = txt.text.Replace("@","");
    }
}
