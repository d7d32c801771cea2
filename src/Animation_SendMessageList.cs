/*
 * Works like the single-target version, but index picks a target and a method name from two
 * parallel arrays.
 */
using UnityEngine;

/// <summary>
/// Animation内のアニメーションイベントから指定したオブジェクトの指定したメソッドを呼ぶ
/// </summary>
public class Animation_SendMessageList : MonoBehaviour {
	public GameObject[] goTarget;//呼び出したいメソッドがあるオブジェクト
	public string[] stFunctionName;//呼び出したいメソッドの名前
	
	/// <summary>
	/// 指定したオブジェクトの指定したメソッドを呼び出す
	/// </summary>
	private void Coll_SendMessage(int index){
		// Both arrays need an entry at index; an unset slot is skipped.
		if(null != goTarget[index] && string.Empty !=stFunctionName[index]){
			goTarget[index].SendMessage(stFunctionName[index]);
		}
	}
}
