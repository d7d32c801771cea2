/*
 * Paged help dialog that slides the MoveObj container one page at a time. Next and Back keep
 * MovePoint between 0 and the page count minus one. Each then plays a button sound and calls
 * ScrollPlayAnimation, which tweens the container with iTween and refreshes which arrow buttons
 * show. Opening resets to page 0 with the container's x at 0.
 */
using UnityEngine;

public class Dialog_Help : Dialog_Main
{
	public enum ScrollDirection
	{
		/// <summary>
		/// Normal makes targets negative: page 2 lands at x = 553 * 2 * -1 = -1106.
		/// </summary>
		Normal		= -1,
		Reverse	 	= 1
	}

	public enum ScrollType
	{
		Horizontal,
		Vertical
	}

	public GameObject[]	MoveObject_Parent;
	private int MoveObject_MAXCount;

	public GameObject	goButtonBack;
	public GameObject	goButtonNext;

	public GameObject	MoveObj;

	/// <summary>
	/// Not assigned anywhere in this class, so it keeps its default, Horizontal.
	/// </summary>
	private ScrollType	scrolltype;
	private int MovePoint;
	private float WidthSize = 553;
	private float HeightSize = 1136;
	private ScrollDirection scrolldirection = ScrollDirection.Normal;

	public float		AnimationTime = 0.5f;
	/// <summary>
	/// When false the position is set at once instead of tweened.
	/// </summary>
	private bool 		ScrollAmFlg = true;

	private string	stAmOncomplete	= "ScrollEndAnimation";

	public Dialog_Help ()
	{
	}

	protected override void Vi_Awake ()
	{

	}

	protected override void Vi_Start ()
	{
	}

	protected override void Vi_Dialog_Open ()
	{
		// Taken on each open, so the page bounds follow the array's current length.
		MoveObject_MAXCount = MoveObject_Parent.Length;
		MovePoint = 0;
		MoveObj_ViewSetting (MovePoint);
		MoveObj.transform.localPosition = new Vector3 (0, MoveObj.transform.localPosition.y, MoveObj.transform.localPosition.z);
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{

	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{

	}

	private void	ScrollPlayAnimation ()
	{
		float	MovePosX = (WidthSize * (MovePoint * (int)scrolldirection));
		float	MovePosY = (HeightSize * (MovePoint * (int)scrolldirection));

		MoveObj_ViewSetting (MovePoint);

		if (ScrollAmFlg) {
			if (scrolltype == ScrollType.Horizontal)
				iTween.MoveTo (MoveObj, iTween.Hash ("x", MovePosX, "time", AnimationTime, "islocal", true, "oncomplete", stAmOncomplete, "oncompletetarget", gameObject));
			else
				iTween.MoveTo (MoveObj, iTween.Hash ("y", MovePosY, "time", AnimationTime, "islocal", true, "oncomplete", stAmOncomplete, "oncompletetarget", gameObject));
		} else {
			MoveObj.transform.localPosition = new Vector3 (MovePosX, MoveObj.transform.localPosition.y, MoveObj.transform.localPosition.z);
		}
	}

	private void	MoveObj_ViewSetting (int ViewNo)
	{
		goButtonBack.SetActive ((ViewNo == 0) ? false : true);
		// With 3 pages, ViewNo 2 hides Next; with a single page both arrows are hidden.
		goButtonNext.SetActive ((ViewNo + 1 == MoveObject_MAXCount) ? false : true);
	}

	/// <summary>
	/// Named by stAmOncomplete; iTween calls it on this gameObject when a tween ends.
	/// </summary>
	private void	ScrollEndAnimation ()
	{
	}

	public void		Next ()
	{
		if (MovePoint < (MoveObject_MAXCount - 1)) {
			MovePoint += 1;
			SingletonMB <AudioManager>.Instance._Play ("SE_button");
			ScrollPlayAnimation ();
		}
	}

	public void		Back ()
	{
		if (MovePoint > 0) {
			MovePoint -= 1;
			SingletonMB <AudioManager>.Instance._Play ("SE_button");
			ScrollPlayAnimation ();
		}
	}
}
