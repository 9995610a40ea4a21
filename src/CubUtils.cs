/*
 * Maps growth progress 0..1 linearly onto a scale of 0.4..1.0; for example, 0.5 gives 0.7.
 */
using UnityEngine;

public class CubUtils {
	public static int ShiftPosition = 15;

	public static float GetCubScaleByProgress (float progress) {
		return 0.4f + 0.6f * progress;
	}
}
