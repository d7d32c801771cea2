/*
 * On Start, the render queue of this object's renderer and of each direct child's renderer is set
 * to one serialized value (4000 by default); reading .material gives each renderer its own
 * material copy.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour 
{
	[SerializeField] private int _RenderQueue = 4000;

	void Start ()
	{
		this.GetComponent<Renderer>().material.renderQueue = _RenderQueue;

		Transform myTransform = transform;
		for (int i = 0; i < myTransform.childCount; i++) {

			myTransform.GetChild (i).gameObject.GetComponent<Renderer> ().material.renderQueue = _RenderQueue;
		}
	}
}
