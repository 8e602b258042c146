using UnityEngine;

using System;

/// <summary>
/// Day tool for keeping track of the number of days since first app start
/// </summary>

public class DayTool: Singleton<DayTool>
{
	[SerializeField] private bool testWithSecondsInsteadOfDays;

	private float firstAppStartDay = 0;
	private float currentDay = 0;

	/// <summary>
	/// Day number of the first app start
	/// </summary>
	/// <value>The first app start day.</value>
	public float FirstAppStartDay
	{
		get{return firstAppStartDay;}
		set{firstAppStartDay = value;PlayerPrefs.SetFloat("firstAppStartDay",firstAppStartDay);}
	}
	public float CurrentDay { get{return currentDay;}}

	public float NumberOfDaysSinceFirstStart 
	{
		get{ return currentDay - firstAppStartDay; } 
	}
	
	void Awake()
	{
		if (!testWithSecondsInsteadOfDays)
		{
			// Days since a fixed reference date; sharing that origin with the stored start day
			// makes their difference the days since first start.
			currentDay = (float) (DateTime.Now - new DateTime(2016,3,31)).TotalDays;
		}
		else
		{
			// Same origin counted in seconds, so a second reads as a day. The stored start day
			// keeps whichever unit was active at first start.
			currentDay = (float) (DateTime.Now - new DateTime(2016,3,31)).TotalSeconds;
		}

		// First app start when no start day has been stored yet
		if (!PlayerPrefs.HasKey("firstAppStartDay"))
		{
			Debug.Log("Unitytest. This is FirstAppstart  on: " + currentDay);
			// Set through the property so the value is also written to PlayerPrefs.
			FirstAppStartDay = currentDay;

			PushNotifier.ScheduleNewColoringPagesAvailable(); // Needs to be scheduled on first start. So takes effect on first app close.
		}
		else
		{
			firstAppStartDay = PlayerPrefs.GetFloat("firstAppStartDay");
			Debug.Log("Unitytest. This is Not FirstAppstart That was on: " + firstAppStartDay);
			Debug.Log("Unitytest. Currentday is: " + currentDay);
		}

		Singleton<ColoringPageStore>.Instance.DecideIfPremiumIsEnabled();
	}
}
