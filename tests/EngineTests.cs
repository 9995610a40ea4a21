/*
 * Checks the engine layer the game runs on through a simulated host: the config loader filling its
 * static configs after a delay, a trigger zone toggling a HUD panel as the player enters and
 * leaves, and a stored object coming back after a reset. Each test builds its scene by hand and
 * advances time with EngineHost.Run or Frame before asserting.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void GlobalConfiuratorLoadsTheShippedConfigsAfterItsWait()
    {
        new GameObject("configurator").AddComponent<GlobalConfiurator>();

        // Running 0.6 seconds of simulated time lets the configurator's wait pass before any
        // config is read.
        EngineHost.Run(0.6f);

        Assert.DoesNotContain(EngineHost.Logs, l => l.Type == LogType.Error || l.Type == LogType.Exception);
        Assert.Equal(100, PlayerConfig.MaxEnergy);
        Assert.Equal(7, PlayerConfig.ManaDecreasePerHit);
        Assert.Equal(0, SkinsConfig.SkinsData[0].price);
        // Counting distinct ids against the list length proves that no skin id repeats.
        Assert.Equal(SkinsConfig.SkinsData.Count, SkinsConfig.SkinsData.Select(s => s.skinId).Distinct().Count());
        Assert.Contains(BadgeConfig.Data, b => b.type == MissionType.KILLED_20 && b.coins > 0);
        Assert.NotNull(PrefabManager.DamageLabel.GetComponent<TMPro.TextMeshPro>());
        Assert.True(PrefabManager.EatPreyTrigger.GetComponent<SphereCollider>().isTrigger);
    }

    [Fact]
    public void ATriggerZoneAnswersThePlayerEnteringAndLeaving()
    {
        var outing = new Outing();
        var hud = Inactive("home actions").AddComponent<Velnotia.HomeActionsUIController>();
        hud.ActionsPanel = new GameObject("panel");
        hud.ActionsPanel.SetActive(false);
        hud.gameObject.SetActive(true);
        var zone = new GameObject("lay down zone");
        zone.transform.position = new Vector3(20f, 0f, 0f);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<LayDownTrigger>();

        // The player moves onto the zone's centre and one frame is stepped, so the trigger's enter
        // callback has run before the panel is checked.
        outing.Player.transform.position = zone.transform.position;
        EngineHost.Frame();
        Assert.True(hud.ActionsPanel.activeSelf);

        outing.Player.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.False(hud.ActionsPanel.activeSelf);
    }

    [Fact]
    public void AnObjectTheGameStoresSurvivesSaveAndARestart()
    {
        var quest = new SimQuestController.QuestDto { Id = 3, State = 1 };
        LocalStorage.SetObject("engine_test_dto", quest);
        PlayerPrefs.Save();

        // Reset wipes the running world, so the object can only come back from what
        // PlayerPrefs.Save wrote; a key that was never set reads back as null.
        EngineHost.Reset();

        Assert.Equal(3, LocalStorage.GetObject<SimQuestController.QuestDto>("engine_test_dto").Id);
        Assert.Null(LocalStorage.GetObject<SimQuestController.QuestDto>("engine_test_missing"));
    }
}
