using System;

/// <summary>
/// Persistent state of one cub as CubDatabase stores it: name, gender, hunger, joy and health
/// levels with their freeze timers (ms), and growth progress with the time it was last updated.
/// </summary>
[Serializable]
public class CubData
{
    public int id;
    public string cubName;
    public bool isBoy;

    public float hungerLevel;
    public long hungerTime;

    public float joyLevel;
    public long joyTime;

    public float health;
    public long healTime;

    public float progress;
    public long lastTime;

    /// <summary>
    /// Copy of the values at this moment; later changes to either copy do not reach the other.
    /// </summary>
    public CubData ShallowCopy()
    {
        return (CubData)MemberwiseClone();
    }
}
