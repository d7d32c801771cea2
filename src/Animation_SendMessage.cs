/*
 * Forwards an animation event to a named method on one target, skipping the call when the target
 * is unset or the name is empty.
 */
using UnityEngine;

/// <summary>
/// Animation内のアニメーションイベントから指定したオブジェクトの指定したメソッドを呼ぶ
/// </summary>
public class Animation_SendMessage : MonoBehaviour {
	public GameObject goTarget;//呼び出したいメソッドがあるオブジェクト
	public string stFunctionName;//呼び出したいメソッドの名前
	
	/// <summary>
	/// 指定したオブジェクトの指定したメソッドを呼び出す
	/// </summary>
	private void Coll_SendMessage(){
		if(null != goTarget && string.Empty !=stFunctionName){
			goTarget.SendMessage(stFunctionName);
		}
	}
}
