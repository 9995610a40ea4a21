namespace Velnotia
{
    /// <summary>
    /// Which cub stat changed: one of the three care timers, or the growth progress.
    /// </summary>
    public enum TimerType
    {
        TIMER_HUNGER,
        TIMER_JOY,
        TIMER_HEALTH,
        TIMER_GENERAL
    }
}
