/*
 * Piecewise-constant model of how good a stat was over an interval, used to integrate growth.
 * CreateStatTimeline splits the span from lastTime to now into sectors, each with a constant
 * value. GetProgressChange walks three such timelines together, always cutting at the sector that
 * ends first and weighting the three values 30/25/45. CurrentTimeMilis supplies the local-clock
 * millisecond timestamps used by every stat timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Velnotia {

	public class Timeline {
		/// <summary>
		/// Keyed by sector start time. SortedList keeps sectors in time order and throws on a
		/// duplicate start.
		/// </summary>
		private SortedList<long,TimelineSector> _line = new SortedList<long,TimelineSector>();

		public SortedList<long,TimelineSector> Line {
			get { return _line; }
		}

		public void AddSector(long start, long end, float speed) {
			// Zero-length sectors are skipped, so a timeline can hold fewer sectors than its
			// branch adds.
			if (start == end) {
				return;
			}
			_line.Add(start, new TimelineSector(start, end, speed));
		}

        /// <summary>
        /// Clips the first sector so it starts where s ends; its key in the list keeps the old
        /// start time.
        /// </summary>
        public void MoveToNext(TimelineSector s)
        {
            First.StartTime = s.EndTime;
        }

		public TimelineSector GetByIndex(int index) {
			long key = _line.Keys [index];
			return _line [key];
		}

		public TimelineSector First {
			get{return GetByIndex (0);}
		}

	}

	public class TimelineSector {

		public TimelineSector(long start, long end, float speed) {
			StartTime = start;
			EndTime = end;
			Speed = speed;
		}

		public void Align (TimelineSector s) {
			StartTime = s.EndTime;
		}

		public long StartTime {
			get;
			set;
		}

		public long EndTime {
			get;
			private set;
		}

		public float Speed {
			get;
			private set;
		}
		
	}

	public class TimelineUtils {
		public const int DAY_IN_MILLISECONS = 86400000;

		public TimelineUtils() {
		}

		public static float Abs (float val) {
			return Math.Abs (val);
		}

		/// <summary>
		/// statTime is when decay resumed. A zero value gives one zero sector. A timer still in the
		/// future gives one sector at lastVal. A timer already passed before lastTime gives the
		/// average of the old and new values; if the value reached zero, that average lasts only as
		/// long as the drop took, followed by a zero sector. Otherwise a lastVal sector runs up to
		/// statTime, followed by the same decay handling.
		/// </summary>
		public static Timeline CreateStatTimeline (long currentTime, long lastTime, long statTime, float lastVal, float newVal, float statSpeedPerSec) {

			long deltaTime = currentTime - lastTime;
			// Per-millisecond rate, used to work out how long a drop to zero took.
			float timerSpeedMilis = statSpeedPerSec / 1000;

			Timeline timeline = new Timeline ();

			if (lastVal == 0) {
				timeline.AddSector (lastTime, currentTime, 0.0f);
				return timeline;
			}

			if (statTime > currentTime) {
				timeline.AddSector (lastTime, currentTime, lastVal);
			} else if (statTime < lastTime) {
				float averageVal = (lastVal + newVal) / 2.0f;

				if (newVal > 0.0f) {
					timeline.AddSector (lastTime, currentTime, averageVal);
				} else {
					float deltaVal = Abs (lastVal - newVal);
					// Example: a fall from 0.5 to 0 at 1/480 per second takes 0.5 / (1/480000) =
					// 240000 ms at the average value 0.25; the rest of the span is zero.
					long stateDeltaTime = (long)(deltaVal / timerSpeedMilis);

					timeline.AddSector (lastTime, lastTime + stateDeltaTime, averageVal);
					timeline.AddSector (lastTime + stateDeltaTime, currentTime, 0.0f);
				}
			} else {
				long beforeStateDeltaTime = statTime - lastTime;
				timeline.AddSector (lastTime, statTime, lastVal);
				float averageVal = (lastVal + newVal) / 2.0f;

				if (newVal > 0.0f) {
					timeline.AddSector (statTime, currentTime, averageVal);
				} else {
					float deltaVal = Abs (lastVal - newVal);
					long stateDeltaTime = (long)(deltaVal / timerSpeedMilis);

					timeline.AddSector (statTime, statTime + stateDeltaTime, averageVal);
					timeline.AddSector (statTime + stateDeltaTime, currentTime, 0.0f);
				}
			}
			return timeline;
		}

		/// <summary>
		/// The weights sum to 1, so three values of 1 give a speed of 1; health counts most.
		/// </summary>
		public static float GeneralProgressSpeed (float hungerSpeed, float joySpeed, float healthSpeed) {
			float ans = 0.0f;
			ans += hungerSpeed * 0.30f;
			ans += joySpeed * 0.25f;
			ans += healthSpeed * 0.45f;
			return ans;
		}

		public static float GetProgressChange (Timeline hunger, Timeline joy, Timeline health, float generalProgressSpeedMilis) {
			float ans = 0.0f;

			Dictionary<TimerType,Timeline> times = new Dictionary<TimerType,Timeline>();
			times.Add (TimerType.TIMER_HUNGER, hunger);
			times.Add (TimerType.TIMER_JOY, joy);
			times.Add (TimerType.TIMER_HEALTH, health);

			float sectorSpeed;
			KeyValuePair<TimerType,Timeline> nearest;
			while (true) {
				// When each timeline is down to one sector, the rest is integrated in one step
				// using hunger's span as the length.
				if (hunger.Line.Count == 1 && joy.Line.Count == 1 && health.Line.Count == 1) {
					float speed = GeneralProgressSpeed (hunger.First.Speed, joy.First.Speed, health.First.Speed);
					long delta = hunger.First.EndTime - hunger.First.StartTime;
					ans += delta * generalProgressSpeedMilis * speed;
					break;
				}

				// The weighted speed is read from the first sectors of all three timelines before
				// any clipping.
				nearest = GetNearest (times, out sectorSpeed);
				foreach (var item in times) {
					if (item.Key == nearest.Key) {
						continue;
					}
					// The other timelines are clipped to start where the nearest sector ends, so
					// all three continue from the same moment.
					item.Value.MoveToNext (nearest.Value.First);
				}

				{
					// Example: 60000 ms at a combined speed of 0.5, with a rate of 5.6e-8 per ms,
					// adds about 0.0017.
					long delta = nearest.Value.First.EndTime - nearest.Value.First.StartTime;
					ans += generalProgressSpeedMilis * delta * sectorSpeed;
					nearest.Value.Line.RemoveAt (0);
				}
			}
			return ans;
		}

		private static KeyValuePair<TimerType, Timeline> GetNearest (Dictionary<TimerType,Timeline> dic, out float speed) {

			KeyValuePair<TimerType,Timeline> hunger = new KeyValuePair<TimerType,Timeline>(TimerType.TIMER_HUNGER, dic [TimerType.TIMER_HUNGER]);
			long hungerTime = hunger.Value.First.EndTime;

			KeyValuePair<TimerType,Timeline> joy = new KeyValuePair<TimerType,Timeline>(TimerType.TIMER_JOY, dic [TimerType.TIMER_JOY]);
			long joyTime = joy.Value.First.EndTime;

			KeyValuePair<TimerType,Timeline> health = new KeyValuePair<TimerType,Timeline>(TimerType.TIMER_HEALTH, dic [TimerType.TIMER_HEALTH]);
			long healthTime = health.Value.First.EndTime;

			speed = GeneralProgressSpeed (hunger.Value.First.Speed, joy.Value.First.Speed, health.Value.First.Speed);

			// Ties go to hunger first, then joy.
			if (hungerTime <= joyTime && hungerTime <= healthTime) {
				return hunger;
			} else if (joyTime <= hungerTime && joyTime <= healthTime) {
				return joy;
			} else {
				return health;
			}
		}

		public static long CurrentTimeMilis () {
			// Local wall-clock time from DateTime.Now, so a clock or time-zone change shifts all
			// elapsed-time calculations.
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}

}
