/*
 * Sets the attached camera's orthographic size: 10.5 on Awake, or about 13.37166 when SetupCamera
 * is called.
 */
using UnityEngine;

public class SetupGameCamera : MonoBehaviour 
{

	void Awake () 
	{
		SetupCamera_GamePlay();
	}
	public void SetupCamera()
	{
		float Vertical = 1.775f;
		GetComponent<Camera>().orthographicSize = (float)System.Math.Round(Vertical * 7.53333f, 5);
	}
	public void SetupCamera_GamePlay()
	{
		GetComponent<Camera>().orthographicSize = 10.5f;
	}
}
