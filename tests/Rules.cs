/*
 * Tests that run the host's scenes inside the test process and drive the engine by hand. A static
 * constructor sets up one game session, and every test shares it. That session includes the
 * working directory, the culture, the registered scenes and static fields such as the coins and
 * owned items, so tests are not run in parallel. Each test loads the scene it needs, sets the
 * state it relies on, then calls Engine.Step frame by frame or clicks buttons and inspects the
 * live objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Unibill;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that the jobs rest on, in the host's own scenes, run here frame by frame in one game session.</summary>
public class Rules
{
    /// <summary>
    /// Runs once, before the first test. Moving into a fresh temporary directory makes
    /// PlayerPrefs.txt land there. The invariant culture keeps number formatting the same on every
    /// machine.
    /// </summary>
    static Rules()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load("Menu");
    }

    /// <summary>
    /// Gives the first live, active instance. First throws if the loaded scene has none.
    /// </summary>
    static T One<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>().First();

    /// <summary>
    /// Finds a live button by its object name and clicks it. It throws when no such button is
    /// active.
    /// </summary>
    static void Click(string name) => Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().First(b => b.name == name).Click();

    /// <summary>
    /// Overwrites each slot through the implicit int conversion. values must have at least
    /// owned.Length entries or the loop throws.
    /// </summary>
    static void Own(ObscuredInt[] owned, params int[] values)
    {
        for (int i = 0; i < owned.Length; i++) owned[i] = values[i];
    }

    /// <summary>Lifts the camera rig 8 units a frame, as a climb would, and gives each frame's new objects.</summary>
    static IEnumerable<List<Object>> Climb(int frames, float step = 8)
    {
        // The climb moves the camera's parent rig rather than the camera itself. The iterator is
        // lazy: no frame runs until the caller enumerates it, so a loop that breaks early stops
        // the climb.
        var rig = Camera.main.transform.parent;
        for (int i = 0; i < frames; i++)
        {
            // Snapshot of live, active objects before the frame. Whatever is found afterwards and
            // is not in it was made, or made active, during that frame.
            var before = Object.FindObjectsOfType(typeof(GameObject)).ToHashSet();
            rig.Translate(new Vector3(0, step, 0));
            Engine.Step();
            yield return Object.FindObjectsOfType(typeof(GameObject)).Where(g => !before.Contains(g)).ToList();
        }
    }

    [Fact]
    public void ATamperedObscuredValueQuitsTheGame()
    {
        var coins = typeof(DontDestroy).GetField("intCoin");
        // GetValue boxes the struct. The private field is changed on the box, and the box is
        // written back, so the stored value no longer matches its protected copy.
        object value = coins.GetValue(null);
        value.GetType().GetField("plain", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(value, 999999);
        coins.SetValue(null, value);
        Assert.False(Application.quit);
        // Loading the shop reads the coins, finds the mismatch and sets the quit flag.
        Engine.Load("Shop");
        Assert.True(Application.quit);
    }

    [Fact]
    public void PauseSavesTheProgress()
    {
        DontDestroy.intCoin = 1234;
        // The pause message writes the coins to PlayerPrefs.txt in the temporary directory set up
        // in the static constructor.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Contains("intCoin=1234", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void BalloonGrowsToItsCapShrinksToDeflatedLosesARocketFirstAndTntTakesTwo()
    {
        Engine.Load("Play");
        var bong = One<BongMove>();
        var background = One<Background>();
        // Spawns the prefab right on the balloon and steps once, so the overlap is found and the
        // enter message reaches both objects.
        void Meet(GameObject prefab)
        {
            Object.Instantiate(prefab, bong.transform.position, Quaternion.identity);
            Engine.Step();
        }
        Meet(background.bongList[0]);
        Meet(background.bongList[1]);
        Assert.Equal(4, bong.curBongLevel);
        Assert.Equal(bong.levelSize[4], bong.transform.localScale);
        // TNT takes two levels: 4 becomes 2.
        Meet(background.tnt);
        Assert.Equal(2, bong.curBongLevel);
        Meet(background.itemList[1]);
        Assert.Equal(3, bong.curBongLevel);
        Assert.Equal(1, bong.intTypeBong);
        Assert.True(bong.rocket.gameObject.activeSelf);
        // With a rocket on board, shrinking drops the rocket as well as a level: 3 becomes 2 and
        // the type goes back to -1.
        bong.giamSizeBong();
        Assert.Equal(2, bong.curBongLevel);
        Assert.Equal(-1, bong.intTypeBong);
        Assert.False(bong.rocket.gameObject.activeSelf);
        bong.collider2D.isTrigger = false;
        bong.giamSizeBong();
        Assert.False(bong.collider2D.isTrigger);
        // Three shrinks from level 2 end at 0, which turns the collider back into a trigger and
        // shows the first sprite.
        bong.giamSizeBong();
        bong.giamSizeBong();
        Assert.Equal(0, bong.curBongLevel);
        Assert.True(bong.collider2D.isTrigger);
        Assert.Equal(bong.bongSprite[0], bong.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void ABounceKicksTheFallingHeroUpWithItsSidewaysPushClampedTo400()
    {
        // Pairs of sideways speed and expected push. -1.5 gives -300, which is 200 times the
        // speed. At 3 and -5 that product would be 600 and -1000, so it is clamped to 400 and
        // -400.
        foreach (var (speed, push) in new[] { (3f, 400f), (-1.5f, -300f), (-5f, -400f) })
        {
            Engine.Load("Play");
            var bong = One<BongMove>();
            bong.collider2D.isTrigger = false;
            var hero = (GameObject)Object.Instantiate(One<PlayManager>().playerPrefArr[0], bong.transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
            hero.rigidbody2D.velocity = new Vector2(speed, -1);
            // The hero starts 1.2 above the balloon, falling at 1 unit per second. Steps run until
            // its upward speed stops being negative, or 50 frames pass.
            for (int i = 0; i < 50 && hero.rigidbody2D.velocity.y < 0; i++) Engine.Step();
            // Velocity is checked as force times one frame, e.g. 400 × 0.02 = 8 sideways and 850 ×
            // 0.02 = 17 up.
            Assert.Equal(push * Time.deltaTime, hero.rigidbody2D.velocity.x, 3);
            Assert.Equal(850 * Time.deltaTime, hero.rigidbody2D.velocity.y, 3);
            Assert.Equal(2, bong.curBongLevel);
        }
    }

    [Fact]
    public void ALauncherAppearsPastEachLevelThreshold()
    {
        Engine.Load("Play");
        var play = One<PlayManager>();
        // The two extra thresholds are 10 × 5000 − 9000 = 41000 and 11 × 5000 − 9000 = 46000.
        var thresholds = One<Background>().levelArr.Concat(new[] { 10 * 5000 - 9000, 11 * 5000 - 9000 }).ToArray();
        var distances = new List<float>();
        GameObject last = null;
        // 1200 frames of 4 units lift the camera 4800 units. Read as distance (height times 10),
        // that is about 48000, enough to pass 46000.
        foreach (var _ in Climb(1200, 4))
            if (!ReferenceEquals(play.currentMayKD, last))
            {
                last = play.currentMayKD;
                distances.Add(Camera.main.transform.position.y * 10);
            }
        Assert.Equal(thresholds.Length, distances.Count);
        for (int i = 0; i < thresholds.Length; i++) Assert.InRange(distances[i], thresholds[i] + 0.1f, thresholds[i] + 200);
    }

    [Fact]
    public void AHeroTouchingALauncherIsReplacedByANewHeroLaunchedFromIt()
    {
        Engine.Load("Play");
        var play = One<PlayManager>();
        foreach (var _ in Climb(5))
            if (play.currentMayKD != null) break;
        var launcher = play.currentMayKD.GetComponent<MayKD>();
        // Places the hero 0.6 below the launcher so they already overlap on the next step.
        var hero = (GameObject)Object.Instantiate(play.playerPrefArr[0], launcher.transform.position - new Vector3(0, 0.6f, 0), Quaternion.identity);
        Engine.Step();
        // The hero has been destroyed, so it compares equal to null through the engine's ==
        // operator.
        Assert.True(hero == null);
        Assert.True(play.isNewCharacter);
        // Steps until a second hero exists, at most 500 frames. The last one found is taken as the
        // new hero.
        for (int i = 0; i < 500 && Object.FindObjectsOfType(typeof(Player)).Length < 2; i++) Engine.Step();
        var next = Object.FindObjectsOfType(typeof(Player)).Cast<Player>().Last();
        Assert.Equal(launcher.getPosPlayer().y, next.transform.position.y, 0);
        Assert.True(next.rigidbody2D.velocity.y > 0);
    }

    [Fact]
    public void HeroesAndRocketItemsAreDrawnFromTheFreeAndTheOwned()
    {
        // Only the fifth character and the second rocket are owned.
        Own(DontDestroy.characArr, 0, 0, 0, 0, 1);
        Own(DontDestroy.rocketArr, 0, 1);
        var heroes = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            Engine.Load("Play");
            for (int f = 0; f < 300; f++) Engine.Step();
            heroes.UnionWith(Object.FindObjectsOfType(typeof(Player)).Select(p => p.name));
        }
        // Sixty rounds of 300 frames each. Only hero0 to hero4 and hero9 may appear, and hero9
        // must appear at least once.
        Assert.Subset(new[] { 0, 1, 2, 3, 4, 9 }.Select(i => "hero" + i + "(Clone)").ToHashSet(), heroes);
        Assert.Contains("hero9(Clone)", heroes);

        // Climbs 8000 units in the last loaded round and collects the names of new objects tagged
        // item. Exactly the two ballitem kinds must show up.
        var items = Climb(1000).SelectMany(made => made).Cast<GameObject>().Where(g => g.tag == "item").Select(g => g.name).ToHashSet();
        Assert.Equal(new HashSet<string> { "ballitem1(Clone)", "ballitem3(Clone)" }, items);
    }

    [Fact]
    public void ShopButtonsNeedTheCoinsAndNoOwnershipAndOnlyAPaidPurchaseAdds3000()
    {
        DontDestroy.intCoin = 1000;
        Own(DontDestroy.rocketArr, 1, 0);
        Own(DontDestroy.characArr, 0, 0, 0, 0, 0);
        Engine.Load("Shop");
        var shop = One<ShopManager>();
        // The owned rocket's button is disabled and labelled ok. The other rocket's button is
        // disabled too while coins are 1000.
        Assert.Equal(new[] { false, false }, shop.btnRocket.Select(b => b.isEnabled));
        Assert.Equal("ok", shop.btnRocket[0].GetComponentInChildren<UILabel>().text);
        // With 1000 coins, only the first two character buttons are enabled.
        Assert.Equal(new[] { true, true, false, false, false }, shop.btnCharac.Select(b => b.isEnabled));
        Click("btnPucharse");
        // Without payment, the purchase adds nothing.
        Assert.Equal(1000, (int)DontDestroy.intCoin);
        Unibiller.PayNextPurchaseInTest();
        Click("btnPucharse");
        // After a paid purchase: 1000 + 3000 = 4000.
        Assert.Equal(4000, (int)DontDestroy.intCoin);
    }
}
