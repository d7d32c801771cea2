/*
 * Lays out the active children of this RectTransform one after another: a downward column when
 * Objdirection is UP, and a rightward row otherwise. Layout starts at FastPosition with ObjMargin
 * between neighbours, and this RectTransform is then resized to reach past the last child.
 * Inactive children are skipped and keep their positions. Positions change only when Setting is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MyLibrary;

public class ObjPositionSetting : MonoBehaviour {

    public enumDirection Objdirection;
    public Vector3 FastPosition;
    public float ObjMargin;

    public void Setting()
    {
        bool fastFlg = false;

        RectTransform selfRT;
        RectTransform childRT;

        Vector3 lastPosition = Vector3.zero;
        Vector2 lastSize = Vector2.zero;
        float buffLimit_1 = 0;
        float buffLimit_2 = 0;

        foreach( Transform item in this.transform ){                // 子要素の場合
            
            if(!item.gameObject.activeSelf){
                continue;
            }
            childRT = item.GetComponent(typeof(RectTransform)) as RectTransform;

            if(!fastFlg){

                if(enumDirection.UP == Objdirection){
                    // In a column the first child sits ObjMargin below FastPosition; in a row it
                    // sits at FastPosition itself.
                    lastPosition = new Vector3(FastPosition.x,FastPosition.y - ObjMargin, FastPosition.z);
                }else{
                    lastPosition = new Vector3(FastPosition.x,FastPosition.y, FastPosition.z);
                }

                lastSize    = childRT.sizeDelta;
                childRT.localPosition = lastPosition;

                fastFlg = true;
                
            }else{

                if(enumDirection.UP == Objdirection){       //　上
                    // Each next child's centre is the previous centre's distance from the origin,
                    // plus half of each size, plus the margin. Example (UP, FastPosition.y 0,
                    // margin 10, heights 40 then 60): the first child is at y -10 and the second
                    // at -(10 + 20 + 30 + 10) = -70.
                    buffLimit_1    = Math.Abs(lastPosition.y)    + ( Math.Abs(lastSize.y) / 2);
                    buffLimit_2 = buffLimit_1 + (Math.Abs(childRT.sizeDelta.y) / 2) + Math.Abs(ObjMargin);

                    childRT.localPosition = new Vector3(FastPosition.x,(buffLimit_2 * -1),FastPosition.z);

                }else{

                    buffLimit_1    = Math.Abs(lastPosition.x)    + ( Math.Abs(lastSize.x) / 2);
                    buffLimit_2 = buffLimit_1 + (Math.Abs(childRT.sizeDelta.x) / 2) + Math.Abs(ObjMargin);

                    childRT.localPosition = new Vector3(buffLimit_2 * 1,FastPosition.y,FastPosition.z);
                }

                lastPosition    = childRT.localPosition;       // 変更に伴い最適化
                lastSize    = childRT.sizeDelta;           // 変更に伴い最適化
            }
        }

        if(enumDirection.UP == Objdirection){

            // Continuing the example, the height becomes 70 + 30 + 5 = 105; with no active child,
            // the size on that axis is just 5.
            buffLimit_2 = Math.Abs(lastPosition.y) + (Math.Abs(lastSize.y) / 2) + 5;       //最終座標 + サイズの半分 + Ｙマージン
            selfRT = this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
            selfRT.sizeDelta = new Vector2(selfRT.sizeDelta.x,buffLimit_2);
        }else{

            buffLimit_1 = Math.Abs(lastPosition.x) + (Math.Abs(lastSize.x) / 2) + 5;       //最終座標 + サイズの半分 + Ｘマージン
            selfRT = this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
            selfRT.sizeDelta = new Vector2(buffLimit_1,selfRT.sizeDelta.y);
        }
    }
}
