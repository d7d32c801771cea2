using UnityEngine;
using UnityEngine.UI;
using System;
using MyLibrary;

/// <summary>
/// Lays out active children one after another, downward for UP and rightward otherwise, then
/// resizes this RectTransform to fit them.
/// </summary>
public class ObjPositionSetting : MonoBehaviour {

    public enumDirection Objdirection;
    public Vector3 FastPosition;
    public float ObjMargin;

    public void Setting()
    {
        bool fastFlg = false;

        RectTransform buffRT_1;
        RectTransform buffRT_2;

        Vector3 buffPosi_1 = Vector3.zero;
        Vector2 buffSaize_2 = Vector2.zero;
        float buffLimit_1 = 0;
        float buffLimit_2 = 0;

        foreach( Transform item in this.transform ){                // 子要素の場合
            
            // Inactive children are skipped and take no space.
            if(!item.gameObject.activeSelf){
                continue;
            }
            buffRT_2 = item.GetComponent(typeof(RectTransform)) as RectTransform;

            if(!fastFlg){

                if(enumDirection.UP == Objdirection){
                    // The first child is placed at FastPosition, and UP shifts it down by
                    // ObjMargin.
                    buffPosi_1 = new Vector3(FastPosition.x,FastPosition.y - ObjMargin, FastPosition.z);
                }else{
                    buffPosi_1 = new Vector3(FastPosition.x,FastPosition.y, FastPosition.z);
                }

                buffSaize_2    = buffRT_2.sizeDelta;
                buffRT_2.localPosition = buffPosi_1;

                fastFlg = true;
                
            }else{

                if(enumDirection.UP == Objdirection){       //　上
                    // Gap between edges is |ObjMargin|. Example: previous child at y=-50 with
                    // height 40, next child height 20, margin 10: 50+20=70, then 70+10+10=90, so
                    // it goes to y=-90.
                    buffLimit_1    = Math.Abs(buffPosi_1.y)    + ( Math.Abs(buffSaize_2.y) / 2);
                    buffLimit_2 = buffLimit_1 + (Math.Abs(buffRT_2.sizeDelta.y) / 2) + Math.Abs(ObjMargin);

                    buffRT_2.localPosition = new Vector3(FastPosition.x,(buffLimit_2 * -1),FastPosition.z);

                }else{

                    buffLimit_1    = Math.Abs(buffPosi_1.x)    + ( Math.Abs(buffSaize_2.x) / 2);
                    buffLimit_2 = buffLimit_1 + (Math.Abs(buffRT_2.sizeDelta.x) / 2) + Math.Abs(ObjMargin);

                    buffRT_2.localPosition = new Vector3(buffLimit_2 * 1,FastPosition.y,FastPosition.z);
                }

                buffPosi_1    = buffRT_2.localPosition;       // 変更に伴い最適化
                buffSaize_2    = buffRT_2.sizeDelta;           // 変更に伴い最適化
            }
        }

        if(enumDirection.UP == Objdirection){

            // Size is the far edge of the last child plus a fixed 5. With no active children this
            // gives 5.
            buffLimit_2 = Math.Abs(buffPosi_1.y) + (Math.Abs(buffSaize_2.y) / 2) + 5;       //最終座標 + サイズの半分 + Ｙマージン
            buffRT_1 = this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
            buffRT_1.sizeDelta = new Vector2(buffRT_1.sizeDelta.x,buffLimit_2);
        }else{

            buffLimit_1 = Math.Abs(buffPosi_1.x) + (Math.Abs(buffSaize_2.x) / 2) + 5;       //最終座標 + サイズの半分 + Ｘマージン
            buffRT_1 = this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
            buffRT_1.sizeDelta = new Vector2(buffLimit_1,buffRT_1.sizeDelta.y);
        }
    }
}
