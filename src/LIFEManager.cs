/*
 * Tracks a life count capped at five that regains one life per 30 minutes of NTP time, storing the
 * count through PrefsManager and using NtpTimeManager.PastTime as the start of the current
 * regeneration period. LifeCount_Start runs a per-frame coroutine only while lives are below the
 * cap; it credits elapsed periods and writes the remaining mm:ss into the static ViewTime. Every
 * save stops that coroutine, persists the count and then restarts it. On pause, a full-recovery
 * notification is scheduled before counting stops.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// ライフ管理
/// </summary>
public class LIFEManager : SingletonMB<LIFEManager>
{
// 最大5個まで
	public const int MAX_LIFE = 5;

	volatile int LifesCount;

	public static volatile string ViewTime;

	TimeSpan BreakTimeSpan = new TimeSpan(0,0,30,0);

	/// <summary>
	/// Time left in the current period, set by the coroutine and read by PushNotice.
	/// </summary>
	TimeSpan TimeRemaining;

	/// <summary>
	/// True only while below the cap; gates coroutine updates and the notification.
	/// </summary>
	volatile bool CountCheck = false;

	public bool PushNoticeFlg = true;

	void Start ()
	{
		LifeCount_Start();
	}

	public void PushNotice()
	{
		try{
		if(PushNoticeFlg && CountCheck)
		{
		FelloPush push = AdsManager.instance.goFelloPush.GetComponent<FelloPush>();

		TimeSpan MAXTIME = TimeRemaining;

		// Adds one full period per missing life after the current one, e.g. 2 lives with 10 min
		// left gives 10 + 2×30 = 70 minutes.
		for(int i = SingletonMB<PrefsManager>.Instance.Load_Life() + 1; MAX_LIFE > i;++i)
		{
			MAXTIME += BreakTimeSpan;
		}
		
		// Full recovery is the current NTP time plus the summed remaining time.
		DateTime MaxRecoveryTime = NtpTimeManager.Instance.NTPDateTime.Add(MAXTIME);

		push.ScheduleLocalNotification("体力が全回復したよ！",MaxRecoveryTime,"hp_max");
		}
		}
		catch(Exception ex)
		{
		Debug.Log( "PushNotice Exception >> " + ex);
		}
	}

	/// <summary>
	/// ライフカウント開始です
	/// </summary>
	public void LifeCount_Start()
	{
		try{
		if(MAX_LIFE > SingletonMB<PrefsManager>.Instance.Load_Life())
		{
			ViewTime = string.Empty;
			CountCheck = true;
			StartCoroutine("IE_CountManager");
		}
		else
		{
			ViewTime = "Full ";
		}
		}
		catch(Exception ex)
		{
		Debug.Log( "LIFEManager Exception >> " + ex);
		}
	}

	/// <summary>
	/// ライフカウント止めます
	/// </summary>
	public void LifeCount_Stop()
	{
		ViewTime = string.Empty;
		CountCheck = false;
		// Stops the loop that LifeCount_Start started by name; LifeCount_Start starts it again.
		StopCoroutine("IE_CountManager");
	}

	IEnumerator IE_CountManager()
	{
		while(true)
		{
			if(NtpTimeManager.Instance.ALLCheckOK && CountCheck)
			{
				LifeCount();
							
				// Computed after LifeCount has advanced PastTime, so 12 minutes elapsed gives
				// 18:00 remaining.
				TimeRemaining = BreakTimeSpan - (NtpTimeManager.Instance.NTPDateTime - NtpTimeManager.Instance.PastTime);
			}
			
			if(CountCheck)
			{
				// Only Minutes and Seconds are shown, as the remainder stays within one 30-minute
				// period.
				ViewTime = string.Empty + string.Format("{0:00}:{1:00}",TimeRemaining.Minutes,TimeRemaining.Seconds);
			}
			else
			{
				ViewTime = "Full ";
			}

			// Yields once per frame.
			yield return 1;
		}
	}

	void LifeCount()
	{
		// Each pass moves PastTime forward one whole period, so 75 minutes elapsed credits two
		// lives and carries 15 minutes. The strict comparison means exactly 30 minutes does not
		// count yet, and one call credits at most six periods.
		int BreakCount = 0; 

		do
		{
			if( BreakTimeSpan < NtpTimeManager.Instance.NTPDateTime - NtpTimeManager.Instance.PastTime)
			{
				NtpTimeManager.Instance.PastTime += BreakTimeSpan;
				BreakCount ++;
			}else
			{
				break;
			}

		}while(BreakCount <= MAX_LIFE);

		if(BreakCount == 0){return;}

		// At the cap the count is rewritten as the cap instead of added to.
		if(Lifes_MaxOver)
		{
			Life_SAVE(MAX_LIFE);
		}
		else
		{
			Life_Add(BreakCount);
		}
	}

	/// <summary>
	/// ライフ最大も超えてるかどうか
	/// </summary>
	public bool Lifes_MaxOver
	{get{
		int life = SingletonMB<PrefsManager>.Instance.Load_Life();
		return MAX_LIFE <= life ? true : false;
	}}

	/// <summary>
	/// ライフ最大まで復活させたい時に
	/// </summary>
	public void Lifes_Restore()
	{
		Life_SAVE(MAX_LIFE);
	}

	/// <summary>
	/// ライフを使う時はこちらを
	/// </summary>
	public void Life_Spend(int count)
	{
		int life = SingletonMB<PrefsManager>.Instance.Load_Life();

		if(life > 0)
		{
			int OldLife = life;
			life -= count;
			
			// ライフの保存
			Life_SAVE(life,OldLife);
		}
		else
		{
			// With no lives left, the shop opens and nothing is spent.
			SingletonMB<ItemManager>.Instance.Call_OpenLifeShop();
		}
	}

	/// <summary>
	/// ライフを足すときはこちらを
	/// </summary>
	public void Life_Add(int count,bool OverRecovery = false)
	{
		int life = SingletonMB<PrefsManager>.Instance.Load_Life();

		// 最大値ならば加算しない
		if(!OverRecovery)if(life >= MAX_LIFE) return ;

		life += count;
		
		if(!OverRecovery)
		{
			if(life > MAX_LIFE) life = MAX_LIFE;
		}

		// ライフの保存
		Life_SAVE(life);
	}

	/// <summary>
	/// ライフの増減をする直前に入る
	/// </summary>
	void Life_SAVE(int mlifes)
	{
		LifeCount_Stop();
		
		LifesCount = mlifes;
		
		if(LifesCount >= MAX_LIFE)
		{
			CountCheck = false;
			// 時差のせい！
			NtpTimeManager.Instance.PastTime = NtpTimeManager.Instance.NTPDateTime;
		}
		else
		{
			CountCheck = true;
		}
		
		SingletonMB<PrefsManager>.Instance.Save_Life(LifesCount);
		SingletonMB<PrefsManager>.Instance.SAVE();

		// Restarting only resumes counting when the saved value is below the cap.
		LifeCount_Start();
	}

	/// <summary>
	/// ライフの増減をする直前に入る
	/// </summary>
	void Life_SAVE(int NewLife,int OldLife)
	{
		LifeCount_Stop();
		
		LifesCount = NewLife;
		
		if(LifesCount >= MAX_LIFE)
		{
			CountCheck = false;
		}
		else
		{
			// Dropping from full starts a fresh period at the spend; spending while already
			// regenerating keeps the running period.
			if(OldLife >= MAX_LIFE)
			{
				NtpTimeManager.Instance.PastTime = NtpTimeManager.Instance.NTPDateTime;
				CountCheck = true;
			}
			else
			{
				CountCheck = true;
			}
		}
		
		SingletonMB<PrefsManager>.Instance.Save_Life(LifesCount);
		SingletonMB<PrefsManager>.Instance.SAVE();

		LifeCount_Start();
	}

	#region アプリ状態関連
	void OnApplicationPause (bool pauseStatus)
	{
		if(pauseStatus)
		{
			// Runs before LifeCount_Stop, which clears the CountCheck flag that PushNotice
			// requires.
			PushNotice();
			LifeCount_Stop();
		}
		else
		{
			LifeCount_Start();
		}
	}
	void OnApplicationQuit ()
	{
		LifeCount_Stop();
	}
	#endregion
}
