/*
 * Keeps a stack of open dialogs under this object. OpenDialog hides the current top, shows or
 * creates the requested dialog and pushes it. DeleteDialog pops the top and shows the one beneath
 * it again. A shared background stays on while the stack is non-empty, and dialogName follows the
 * name of whichever dialog is on top.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MyLibrary;

public class Dialog_Manager : SingletonMB<Dialog_Manager> {

    /// <summary>
    /// Open dialogs in order of opening; the last entry is the one on screen, and earlier ones are
    /// kept inactive.
    /// </summary>
    private List<GameObject> ThereDialog = new List<GameObject>();

    public GameObject Background = null;

    public string DialogName
    {
        get
        {
            return this.dialogName;
        }
    }

    [HideInInspector]
    public bool DialogView = false;
    private string dialogName = string.Empty;

    public void DialogSetting(bool OpenFlg){
        this.Background.SetActive(OpenFlg);
        this.DialogView = OpenFlg;
    }

    protected override void OverrideAwake(){
        DontDestroyFlg = false;
        this.Background.transform.localPosition = new Vector3(0,0,10);
    }
    public GameObject Get_showDialog()
    {
        if(null != ThereDialog[(ThereDialog.Count-1)]){
            return ThereDialog[(ThereDialog.Count-1)].gameObject;
        }
        return null;
    }

    public void DeleteDialog(){
        //ダイアログを取得し削除する
        ThereDialog[(ThereDialog.Count-1)] = null;
        ThereDialog.RemoveAt((ThereDialog.Count-1));

        //残っているダイアログを再表示する
        if(0 != ThereDialog.Count){
            if(null != ThereDialog[(ThereDialog.Count-1)]){
                //動作させずに再表示する
                ThereDialog[(ThereDialog.Count-1)].GetComponent<Dialog_Main>().Dialog_Open_DontPlayAnimation();
                // Example: popping Dialog_Setting off [Dialog_Pause, Dialog_Setting] reshows
                // Dialog_Pause without its opening animation and sets dialogName back to
                // "Dialog_Pause".
                dialogName = ThereDialog[(ThereDialog.Count-1)].name;
            }

        }else{
            // With the last dialog closed, the background is hidden and DialogView becomes false.
            DialogSetting(false);
            dialogName = string.Empty;
        }
    }

    private void OnDisable(){
        for(int i=0; i<ThereDialog.Count; i++){
            ThereDialog[i] = null;
        }
        ThereDialog.Clear();
    }

    public void OpenDialog(string mTarget, bool PlaySound = true){
        //オブジェクトを有効化
        DialogSetting(true);

        //使用中のダイアログを非表示にする
        if(0 != ThereDialog.Count){
            if(null != ThereDialog[(ThereDialog.Count-1)]){
                ThereDialog[(ThereDialog.Count-1)].SetActive(false);
            }
        }

        // A dialog already present as a direct child with this name is reused and opened with its
        // animation; otherwise a prefab at "Dialog/" + mTarget is instantiated under this
        // transform.
        if(null != transform.Find(mTarget)){
            GameObject openDialog = transform.Find(mTarget).gameObject;
            openDialog.GetComponent<Dialog_Main>().Dialog_Open();
            ThereDialog.Add(openDialog);

        }else{
            //ダイアログをインスタンス化して表示
            try{
                ThereDialog.Add(MyMethod._ObjectInstanceStartRetrun( "Dialog/" + mTarget, transform) );
            }catch(Exception e){
                Debug.LogError("[Error:" + e + "] Does not Argument >> " + mTarget);
                // On failure nothing is pushed: the previous top shows again (or with none the
                // background goes), and dialogName keeps the name of the previous top.
                if(0 == ThereDialog.Count){ DialogSetting(false); }
                else if(null != ThereDialog[(ThereDialog.Count-1)]){ ThereDialog[(ThereDialog.Count-1)].SetActive(true); }
                return;
            }
        }

        // dialogName is read from the pushed GameObject, so an instantiated dialog reports
        // whatever name its instance was given.
        dialogName = ThereDialog[(ThereDialog.Count-1)].name;
    }
}
