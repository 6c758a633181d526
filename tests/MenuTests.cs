/*
 * Drives the main menu through clicks, key presses and waits, and checks loading, the shop, saved
 * prefs, quitting, the drifting menu camera and the lesson pages. Every test starts at the menu
 * with empty prefs from GameTest. A test that sets prefs first calls host.Start again so the menu
 * reads them.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayLoadsTheLessonFirstThenTheSavedLevel()
    {
        // With no Lesson pref the lesson (scene 4) loads first, and both Lesson and Scene are then
        // saved as 1.
        Run("click Play");
        Assert.Equal("Loading Level: lesson", Text("LoadingText"));
        Run("wait 1");
        Assert.Equal(4, Engine.LoadedScene);
        Assert.Equal(1, PlayerPrefs.GetInt("Lesson"));
        Assert.Equal(1, PlayerPrefs.GetInt("Scene"));

        PlayerPrefs.SetInt("Scene", 3);
        host.Start();
        Run("click Play");
        Assert.Equal("Loading Level: 3", Text("LoadingText"));
        Run("wait 1");
        Assert.Equal(3, Engine.LoadedScene);
    }

    [Fact]
    public void ShopBrowsesClampedAtBothEndsWithPriceAndPower()
    {
        // SkinLeft at index 0 stays at 0, and three SkinRight clicks stop at index 2, so browsing
        // clamps at both ends.
        Run("click Shop", "click SkinLeft");
        Assert.NotNull(Find("SkinInfo0"));
        Run("click SkinRight", "click SkinRight", "click SkinRight");
        Assert.NotNull(Find("SkinInfo2"));
        Assert.NotNull(Find("Skin2"));
        Assert.Null(Find("Skin0"));
        Assert.Equal("300", Text("SkinPrice"));
        Assert.Equal("40", Text("SkinPower"));
        Run("click WeaponRight");
        Assert.Equal("150", Text("WeaponPrice"));
        Assert.Equal("15", Text("WeaponPower"));
        Run("click WeaponLeft", "click WeaponLeft");
        Assert.NotNull(Find("WeaponInfo0"));
        Assert.Equal("10", Text("WeaponPower"));
    }

    [Fact]
    public void BuyingPaysOwnsAndEquipsOnlyWithEnoughCoins()
    {
        PlayerPrefs.SetInt("Coints", 120);
        host.Start();
        // Skin 1 costs 100, so 120 coins leave 20. Weapon 1 at 150 is then out of reach, shows
        // False and changes no pref.
        Run("click Shop", "click SkinRight", "click BuySkin");
        Assert.NotNull(Find("True"));
        Assert.Equal(20, PlayerPrefs.GetInt("Coints"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkinStatus1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChTake"));
        Assert.Equal("20", Text("Coins"));
        Assert.Null(Find("BuySkin"));

        Run("click WeaponRight", "click BuyWeapon");
        Assert.NotNull(Find("False"));
        Assert.Null(Find("True"));
        Assert.Equal(20, PlayerPrefs.GetInt("Coints"));
        Assert.Equal(0, PlayerPrefs.GetInt("WeaponStatus1"));
        Assert.Equal(0, PlayerPrefs.GetInt("WTake"));
    }

    [Fact]
    public void TakingEquipsAnOwnedItem()
    {
        PlayerPrefs.SetInt("SkinStatus2", 1);
        PlayerPrefs.SetInt("WeaponStatus1", 1);
        host.Start();
        // Items already marked owned are equipped by Take alone, and the Take button then goes
        // away.
        Run("click Shop", "click SkinRight", "click SkinRight", "click TakeSkin", "click WeaponRight", "click TakeWeapon");
        Assert.Equal(2, PlayerPrefs.GetInt("ChTake"));
        Assert.Equal(1, PlayerPrefs.GetInt("WTake"));
        Assert.NotNull(Find("True"));
        Assert.Null(Find("TakeSkin"));
    }

    [Fact]
    public void ExitQuitsQWipesAndTheCompletedMarkShows()
    {
        Assert.Null(Find("Completed"));
        PlayerPrefs.SetInt("ComleteGame", 1);
        host.Start();
        Assert.NotNull(Find("Completed"));
        // key Q resets both ComleteGame and Scene to 0.
        Run("key Q");
        Assert.Equal(0, PlayerPrefs.GetInt("ComleteGame"));
        Assert.Equal(0, PlayerPrefs.GetInt("Scene"));
        Run("click Exit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void MenuCameraDriftsToItsTargetAndBack()
    {
        var camera = Find("MenuCamera").transform;
        // x is expected at 2 after 12.5 s, at 4 after 25 s and back at 0 after 50 s, each within
        // 0.1.
        Run("wait 12.5");
        Assert.Equal(2, camera.position.x, 0.1);
        Run("wait 12.5");
        Assert.Equal(4, camera.position.x, 0.1);
        Run("wait 25");
        Assert.Equal(0, camera.position.x, 0.1);
    }

    [Fact]
    public void LessonPagesThenLoadsTheFirstLevel()
    {
        // Lesson pages 1 to 3 stay in scene 4, and Next on the last page loads level 1.
        Run("click Play", "wait 1");
        Assert.NotNull(Find("Lesson1"));
        Run("click Next");
        Assert.Null(Find("Lesson1"));
        Assert.NotNull(Find("Lesson2"));
        Run("click Next", "click Next");
        Assert.NotNull(Find("Lesson3"));
        Assert.Equal(4, Engine.LoadedScene);
        Run("click Next");
        Assert.Equal(1, Engine.LoadedScene);
    }
}
