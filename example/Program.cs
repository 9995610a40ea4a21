/*
 * Runs one scripted outing as a console program and reports success through the exit code: 0 when
 * the engine log holds no Error or Exception entries, 1 otherwise. Coin and kill totals are read
 * before play so the last lines can show what this outing added. Each phase has a fixed step
 * limit, so the program ends even if the expected change never comes.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Velnotia;

/// <summary>
/// One outing: the host builds what the scene holds, runs frames, presses the attack button until the
/// prey dies, walks up to the body, holds the eat button and prints what came back.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var outing = new Outing();
        // The baselines are taken after the constructor's frames, so anything those frames changed
        // is not counted as gained this outing.
        int coinsBefore = RpgData.CoinsAmount;
        int killsBefore = RpgData.TotalKilled;

        Print("start", outing);

        int presses = 0;
        // At most 40 presses. Each wait of 1.1 is longer than AnimalBehaviorTest's default
        // attackDuration of 1, which Outing leaves as it is.
        while (!outing.Prey.LS.isDead() && presses < 40)
        {
            outing.Actions.PlayerAttack();
            presses++;
            EngineHost.Run(1.1f);
            Console.WriteLine("attack " + presses + ": prey " + outing.Prey.LS.CurrentHealth + "/" + outing.Prey.LS.MaxHealth +
                              ", player health " + outing.Player.LS.CurrentHealth + ", energy " + outing.Player.CurrentMana());
        }
        Console.WriteLine("prey " + (outing.Prey.LS.isDead() ? "dead" : "alive") + " after " + presses + " attacks");
        Print("after the hunt", outing);

        // Walk up to the body until the eat window opens.
        EngineHost.SetAxis("Vertical", 1f);
        // At most 180 frames of forward input; the walk stops early once the eat window's root
        // becomes active.
        for (int i = 0; i < 180 && !outing.EatWindow.Root.activeSelf; i++)
        {
            EngineHost.Frame();
        }
        // The axis is released and one more frame runs, so the stop takes effect before the window
        // state is printed.
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.Frame();
        Console.WriteLine("eat window " + (outing.EatWindow.Root.activeSelf ? "open" : "closed"));

        outing.EatButton.OnDown();
        // The button is held while the window stays open, up to 180 frames, and then released.
        for (int i = 0; i < 180 && outing.EatWindow.Root.activeSelf; i++)
        {
            EngineHost.Frame();
        }
        outing.EatButton.OnUp();
        EngineHost.Frame();
        Print("after eating", outing);

        Console.WriteLine("coins: " + RpgData.CoinsAmount + " (" + (RpgData.CoinsAmount - coinsBefore) + " this outing)");
        Console.WriteLine("kills: " + RpgData.TotalKilled + " (" + (RpgData.TotalKilled - killsBefore) + " this outing)");

        // Only Exception and Error entries count against the exit code; warnings and plain logs do
        // not.
        var errors = EngineHost.Logs.Where(l => l.Type == LogType.Exception || l.Type == LogType.Error).ToList();
        foreach (var entry in errors)
        {
            Console.WriteLine(entry);
        }
        return errors.Count == 0 ? 0 : 1;
    }

    private static void Print(string when, Outing outing)
    {
        var player = outing.Player;
        Console.WriteLine(when + ": health " + player.LS.CurrentHealth + "/" + player.LS.MaxHealth +
                          ", energy " + player.CurrentMana() + "/" + player.MaxMana() +
                          ", xp " + player.RPGSYS.CurrentXp + "/" + player.RPGSYS.MaxXp +
                          ", level " + player.RPGSYS.CurrentLevel);
    }
}
