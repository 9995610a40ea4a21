/*
 * Read-only static access to player tuning values in a PlayerConfigDataHolder asset, which the
 * static constructor loads from Resources/Config/PlayerConfig. Every property reads the asset
 * field on each call, so it returns whatever the asset holds. If loading failed, each getter
 * throws NullReferenceException.
 */
using UnityEngine;

public static class PlayerConfig {
    private static PlayerConfigDataHolder _data;

    static PlayerConfig() {
        _data = (PlayerConfigDataHolder) Resources.Load("Config/PlayerConfig");
        if (_data == null)
            Debug.LogError("Can't load player config");
    }

    /// <summary>
    /// Forces the static constructor to run, so the load and any error log happen here and not on
    /// the first property read.
    /// </summary>
    public static void Init() {
    }

    public static float HealthRestoreSpeed {
        get { return _data.HealthRestoreSpeed; }
    }

    public static float EnergyRestoreSpeed {
        get { return _data.EnergyRestoreSpeed; }
    }

    public static float RunDecreaseEnergySpeed {
        get { return _data.RunDecreaseEnergySpeed; }
    }

    public static int HealthPerPoint {
        get { return _data.HealthPerPoint; }
    }

    public static int EnergyPerPoint {
        get { return _data.EnergyPerPoint; }
    }

    public static int AttackPerPoint {
        get { return _data.AttackPerPoint; }
    }

    public static int MaxEnergy {
        get { return _data.MaxEnergy; }
    }

    public static float StealthAttackAngle {
        get { return _data.StealthAttackAngle; }
    }

    public static int ManaDecreasePerHit {
        get { return _data.ManaDecreasePerHit; }
    }

    public static int MasterCheeAttackInc {
        get { return _data.MasterCheeAttackInc; }
    }

    public static float RestoreStatsDelay {
        get { return _data.RestoreStatsDelay; }
    }
}
