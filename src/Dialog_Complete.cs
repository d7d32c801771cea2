/*
 * Shows the stage-clear result. On start it logs a "GameComplete" analytics event with the stage
 * level, and on open it fills in the stage number and the stored best score. When the open hook
 * finishes, it starts two coroutines that run side by side. One reveals a star for each of
 * GameControl.Stars every half second with a sound, then launches fireworks. The other counts the
 * shown score upward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Complete : Dialog_Main
{
	/// <summary>
	/// Optional; when unassigned the firework coroutine exits at once.
	/// </summary>
	public GameObject fireworkPrefab;

	public Dialog_Complete ()
	{
	}

	protected override void Vi_Awake ()
	{
	}

	protected override void Vi_Start ()
	{
		AppMainManager.Instance.UnityAnalytics_CustomEvent ("GameComplete", "stage", GlobalData.StageLevel);
	}

	protected override void Vi_Dialog_Open ()
	{
		Text StageLevel = transform.Find ("Image/Stage/StageLevel").GetComponent <Text> ();
		Text BestScore = transform.Find ("Image/BestScore").GetComponent <Text> ();

		StageLevel.text = "" + GlobalData.StageLevel;
		BestScore.text = "" + SingletonMB <PrefsManager>.Instance.Load_LevelHiScore (GlobalData.StageLevel);
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{
		StartCoroutine (CompleteStar ());
		StartCoroutine (CompleteScoring ());
	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{
	}

	private IEnumerator CompleteStar ()
	{
		// Stars are numbered from 1, so 3 stars activates Star1 to Star3 and plays SE_getstar1 to
		// SE_getstar3.
		for (int i = 1; i <= GameControl.Stars; i++) {
			transform.Find ("Image/Stage/Star" + i + "").gameObject.SetActive (true);
			SingletonMB <AudioManager>.Instance._Play ("SE_getstar" + i);
			yield return new WaitForSeconds (0.5f);
		}

		StartCoroutine (FireworkParticles ());
	}

	private IEnumerator CompleteScoring ()
	{
		Text scores = transform.Find ("Image/Score").GetComponent <Text> ();

		// Steps of 500: for a score of 1800 it shows 0, 500, 1000, 1500, then the assignment after
		// the loop writes the exact 1800.
		for (int i = 0; i <= GameControl.Score; i += 500) {
			scores.text = "" + i;
			// The tiny delay still yields, so the count advances about one step per frame.
			yield return new WaitForSeconds (0.00001f);
		}

		scores.text = "" + GameControl.Score;
	}

	private IEnumerator FireworkParticles ()
	{
		if (null == fireworkPrefab)
			yield break;

		// Two instances start at random points within 10 units of the world origin.
		GameObject firework = Instantiate (fireworkPrefab, Random.insideUnitCircle * 10, Quaternion.identity) as GameObject;
		GameObject firework1 = Instantiate (fireworkPrefab, Random.insideUnitCircle * 10, Quaternion.identity) as GameObject;

		// Ten rounds, each moving and restarting both systems in turn half a second apart, run
		// about ten seconds before both are destroyed a second later.
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.5f);
			firework.transform.position = Random.insideUnitCircle * 10;
			firework.GetComponent<ParticleSystem> ().Stop ();
			firework.GetComponent<ParticleSystem> ().Play ();

			yield return new WaitForSeconds (0.5f);
			firework1.transform.position = Random.insideUnitCircle * 10;
			firework1.GetComponent<ParticleSystem> ().Stop ();
			firework1.GetComponent<ParticleSystem> ().Play ();
		}

		Destroy (firework, 1);
		Destroy (firework1, 1);
	}
}
