/*
 * Checks levelling against a three-entry XP table: 101 XP crosses the 100 threshold once, so
 * OnLevelUp fires a single time and the new level and the 1 leftover XP are saved under
 * PlayerPrefs keys ending in the object's Id.
 */
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void RpgSystemLevelsUpPastTheThresholdAndKeepsItInPlayerPrefs()
    {
        var go = Inactive("hero");
        go.AddComponent<ObjectId>().Id = "build_test_hero";
        var rpg = go.AddComponent<RpgSystem>();
        rpg.xpPerLevel = new[] { 100, 200, 300 };
        // The object is activated only after the table and the Id are assigned.
        go.SetActive(true);
        int levelBefore = rpg.CurrentLevel;
        int levels = 0;
        rpg.OnLevelUp += lvl => levels++;

        rpg.IncXp(100 + 1);

        Assert.Equal(1, levels);
        Assert.Equal(levelBefore + 1, PlayerPrefs.GetInt("velnotia_rpgsys_lvlforobj_build_test_hero", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("velnotia_rpgsys_xpforobj_build_test_hero"));

        // Without endless levels the table's last level is the top and XP stops at its threshold.
        rpg.IncXp(10000);
        Assert.Equal(levelBefore + 2, rpg.CurrentLevel);
        Assert.Equal(300, rpg.CurrentXp);
    }
}
