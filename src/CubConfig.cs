/*
 * Holds the tuning constants for cub stats, computed once in the static constructor from TimeSpan
 * durations. Each per-second rate is the reciprocal of the time a full swing from 0 to 1 takes.
 * The Max...Milis values cap how far ahead of now an action can push a stat timer.
 */
using System;
using UnityEngine;

public class CubConfig {

	public static readonly float FeedAmount;
	public static readonly long MaxHungerTimeMilis;
	public static readonly float HungerSpeedPerSecond;

	public static readonly float JoyAmount;
	public static readonly float HealAmount;
	public static readonly long MaxJoyTimeMilis;
	public static readonly float JoySpeedPerSecond;
	public static readonly float HealthSpeedPerSecond;
	public static readonly long MaxHealTimeMilis;
	public static readonly float ProgressSpeedPerSecond;

	static CubConfig () {
		FeedAmount = 0.333f;

		TimeSpan time = new TimeSpan (0, 12, 0);
		MaxHungerTimeMilis = (long)time.TotalMilliseconds;

		time = new TimeSpan (0, 8, 0);
		// 8 minutes is 480 seconds, so hunger rises by 1/480 ≈ 0.00208 per second and goes from 0
		// to 1 in 8 minutes.
		HungerSpeedPerSecond = 1.0f / (float)time.TotalSeconds;

		JoyAmount = 1.0f / 5.0f;
		HealAmount = 3.0f / 10.0f;

		time = new TimeSpan (0, 10, 0);
		MaxJoyTimeMilis = (long)time.TotalMilliseconds;
		time = new TimeSpan (0, 6, 0);
		JoySpeedPerSecond = 1.0f / (float)time.TotalSeconds;

		time = new TimeSpan (0, 9, 0);
		HealthSpeedPerSecond = 1.0f / (float)time.TotalSeconds;
		time = new TimeSpan (0, 7, 0);
		MaxHealTimeMilis = (long)time.TotalMilliseconds;

		time = new TimeSpan (5, 0, 0);
		// 5 hours is 18000 seconds, which gives a base growth rate of about 5.6e-5 per second.
		ProgressSpeedPerSecond = 1f / (float)time.TotalSeconds;
	}
}
