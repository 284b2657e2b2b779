/*
 * Plays whole levels through the Game helper and Host: each test resets the global engine with
 * Game.Start, taps to begin a level, then drags or runs simulated seconds and checks the
 * singletons the game exposes. Game.Start wipes saved prefs unless fresh is false, so tests that
 * seed prefs set them first and pass fresh: false. Several tests set fields such as tookCars or
 * isGame by hand to reach a state without driving there. Game.Start seeds the random generator
 * with 1 by default, so counts and timings hold for that seed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LoaderShowsProgressThenOpensTheGame()
    {
        // Game.Start returns what the host printed during its first 1.5 seconds, which must
        // include the loader's progress before the game scene, index 1, is active and has created
        // the cars singleton.
        string output = Game.Start();
        Assert.Contains("loading: 66%", output);
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.True(CarsController.instance);
    }

    [Fact]
    public void StartShowsSavedProgressMenuMusicAndTheSkinCarousel()
    {
        // Prefs are wiped and seeded by hand, and Start gets fresh: false so they survive into the
        // run: 45 coins, level 4, skin 2 unlocked and worn.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Coins", 45);
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("Skin2", 1);
        PlayerPrefs.SetInt("MySkin", 2);
        Game.Start(fresh: false);
        Assert.Equal("LEVEL 4", Game.UI.LevelText.text);
        Assert.Equal("45", Game.UI.CoinsText.text);
        Assert.Equal("menuMusic", Game.Music.clip.name);
        Assert.True(Game.Music.isPlaying);
        var skins = SkinsController.instance;
        Assert.False(skins.skinsList[0].unlocked);
        Assert.True(skins.skinsList[2].reference.activeSelf);
        // Buttons are read in child order under the carousel content; the first is expected to
        // hold skin 3 and the third to be the buy button.
        var buttons = Game.UI.parentForSpawnsSkins.transform.Cast<Transform>().Select(t => t.GetComponent<SkinButton>()).ToList();
        Assert.Equal(skins.skinsList[3].reference, buttons[0].reference);
        Assert.True(buttons[2].buyButton);
        // The infinite scroll sits two levels above the content, and Init collects the content's
        // children, so five items means five buttons were under the content when Init ran.
        Assert.Equal(5, Game.UI.parentForSpawnsSkins.transform.parent.parent.GetComponent<UI_InfiniteScroll>().items.Count);
    }

    [Fact]
    public void TapLaysOutALevelAndHidesTheMenu()
    {
        Game.Start();
        Host.Tap();
        // With seed 1 the level has fourteen road pieces, one active bridge start and one active
        // finish, and three bridges queued; level 1 is snow, so the ground takes the snow colour.
        Assert.Equal(14, ObstaclesController.instance.roads.Count);
        Assert.Single(Game.Active("bridgeStart"));
        Assert.Single(Game.Active("finishRoad"));
        Assert.Equal(3, RoadSpawner.instance.bridgeList.Count);
        Assert.Equal(RoadSpawner.instance.snowColor, RoadSpawner.instance.groundMat.color);
        Assert.True(PoolerHarvest.instance.transform.childCount > 14);
        Assert.Contains("Hide", Game.Triggers(Game.UI.MainMenuUI));
        Assert.Contains("Hide", Game.Triggers(Game.UI.Splash));
        Assert.Contains("Show", Game.Triggers(Game.UI.FingerUI));
        Assert.Equal("gameMusic", Game.Music.clip.name);
        Assert.True(SoundController.instance.engineSound.isPlaying);

        // With no free start or plain piece, the pieces that are free and the finish are still laid.
        Game.Start();
        foreach (string pool in new[] { "bridgeStart", "onlyRoad" })
            foreach (var piece in ObjectPooler.instance.poolDictionary[pool])
            {
                // Each piece is moved far below the road and switched on, so every piece of these
                // two pools is taken when the tap lays out the level.
                piece.transform.position = new Vector3(0, -1000, 0);
                piece.SetActive(true);
            }
        Host.Tap();
        Assert.NotEmpty(ObstaclesController.instance.roads);
        Assert.Single(Game.Active("finishRoad"));
    }

    [Fact]
    public void DragSteersWithinLimitsUnlessBegunOnTheUi()
    {
        Game.Start();
        Host.Tap();
        // A drag of -300 is expected to give -30; a further -1000 goes past the limit, so the
        // value holds at -35.
        Host.Drag(-300);
        Assert.Equal(-30, TouchController.instance.carSliderValue, 1);
        Host.Drag(-1000);
        Assert.Equal(-35, TouchController.instance.carSliderValue, 3);
        // A drag that begins on the UI changes nothing, and a second of driving at -35 carries the
        // car left of x = -1.
        Host.Drag(1000, onUI: true);
        Assert.Equal(-35, TouchController.instance.carSliderValue, 3);
        Host.Run(1);
        Assert.True(Game.Player.transform.position.x < -1);
    }

    [Fact]
    public void DrivingTurnsWheelsLeavesSnowAndATrailAndTheCameraFollows()
    {
        Game.Start();
        // The offset is taken before the tap and must match exactly after five seconds, so the
        // camera keeps it with no lag.
        Vector3 offset = Camera.main.transform.position - Game.Player.transform.position;
        Host.Tap();
        Quaternion wheel = Game.Car.frontWheels.transform.localRotation;
        Host.Run(5);
        Assert.True(Game.Player.transform.position.z > 40);
        Assert.NotEqual(wheel, Game.Car.frontWheels.transform.localRotation);
        // Under the snow mask parent, some LayerMask objects are on and some off, and at least one
        // snowball has grown beyond a scale of 0.4.
        var masks = Game.Car.snowMaskParent.transform.Cast<Transform>().ToList();
        Assert.Contains(masks, m => m.name.StartsWith("LayerMask") && m.gameObject.activeSelf);
        Assert.Contains(masks, m => m.name.StartsWith("LayerMask") && !m.gameObject.activeSelf);
        Assert.Contains(masks, m => m.name.StartsWith("snowBall") && m.gameObject.activeSelf && m.localScale.x > 0.4f);
        Assert.True(Path.instance.points.Count > 10);
        Assert.Equal(offset, Camera.main.transform.position - Game.Player.transform.position);
    }

    [Fact]
    public void PloughingABlockFreesTheCarAndACoinFliesToTheCounter()
    {
        // The helper puts the player 3.4 units out on the parked car's side; eight seconds are
        // allowed to reach and plough the Block.
        var side = Game.StartBesideParkedCar();
        Assert.True(Game.RunUntil(() => CarsController.instance.tookCars == 1, 8));
        Assert.Contains(side.MyCar, CarsController.instance.AiCars);
        Assert.True(side.MyCar.GetComponent<NewCarAI>().starting);
        Assert.Equal(SoundController.instance.freeCarSound, SoundController.instance.engineSound.lastOneShot);

        // The piece is laid out again with its car on the same side, as when the pool reuses it in a later
        // level: that car can be freed too.
        bool right = side.right;
        // SetRoad may pick either side, so it is repeated until the side matches the first layout;
        // the player is then put 4 units short of the piece on that side.
        do side.SetRoad(true); while (side.right != right);
        Game.Place(Game.Player, side.right ? 3.4f : -3.4f, side.transform.position.z - 4);
        Assert.True(Game.RunUntil(() => CarsController.instance.tookCars == 2, 8));
        // Prefs were wiped, so two freed cars make 2 coins; up to three seconds are allowed for
        // the coin to reach the counter.
        Assert.True(Game.RunUntil(() => MoneyLevelController.instance.money == 2, 3));
        Assert.Equal("2", Game.UI.CoinsText.text);
    }

    [Fact]
    public void FreedCarsFollowAndBrakeAndALeftBehindCarIsForgotten()
    {
        var side = Game.StartBesideParkedCar();
        Game.RunUntil(() => CarsController.instance.tookCars == 1, 8);
        var ai = side.MyCar.GetComponent<NewCarAI>();
        // Six seconds later the freed car has left its starting phase, follows the player at 8 to
        // 25 units and shows a good emoji.
        Host.Run(6);
        Assert.False(ai.starting);
        Assert.Equal(Game.Player, ai.carToFollow);
        Assert.InRange(Vector3.Distance(side.MyCar.transform.position, Game.Player.transform.position), 8, 25);
        Assert.Contains(ai.Emoji.GetComponent<SpriteRenderer>().sprite, ObjectsAndObsatcles.instance.goodEmojis);
        // Placed 9 units straight behind the player, the car is close enough to brake within 0.1
        // s.
        Game.Place(side.MyCar, Game.Player.transform.position.x, Game.Player.transform.position.z - 9);
        Host.Run(0.1f);
        Assert.True(ai.isBraking);
        // A car still holding stop was never freed; once the player is 10 units past it, it is
        // marked forgotten and shows a bad emoji.
        var forgotten = Game.Active("CarPrefab1").Select(c => c.GetComponent<NewCarAI>()).First(c => c.stop);
        Game.Place(Game.Player, Game.Player.transform.position.x, forgotten.transform.position.z + 10);
        Host.Run(0.1f);
        Assert.True(forgotten.forgot);
        Assert.Contains(forgotten.Emoji.GetComponent<SpriteRenderer>().sprite, ObjectsAndObsatcles.instance.badEmojis);
    }

    [Fact]
    public void FinishStopsTheCarEndsTheLevelAndTheNextTapStartsAnother()
    {
        Game.Start();
        Host.Tap();
        // Forty-five seconds reach the finish with seed 1: fireworks play, the win sound is a
        // one-shot on the music source and the car stops 0 to 5 units past its stop point.
        Host.Run(45);
        var finish = Game.Active("finishRoad")[0].GetComponent<FinishRoad>();
        Assert.All(finish.fireworks, f => Assert.True(f.GetComponent<ParticleSystem>().isPlaying));
        Assert.Equal(SoundController.instance.winSound, Game.Music.lastOneShot);
        Assert.False(Game.Car.carMove);
        Assert.InRange(Game.Player.transform.position.z - finish.pointForCar.transform.position.z, 0, 5);
        // Finishing level 1 gives level 2, green in the snow, green, desert cycle, saves Level as
        // 2 and leaves one bridge queued before the menu returns.
        Assert.Equal(2, MoneyLevelController.instance.level);
        Assert.Equal("LEVEL 2", Game.UI.LevelText.text);
        Assert.Equal(ObjectsAndObsatcles.Seasons.green, ObjectsAndObsatcles.instance.actualSeason);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Single(RoadSpawner.instance.bridgeList);
        Assert.Contains("Show", Game.Triggers(Game.UI.MainMenuUI));
        Assert.Equal("menuMusic", Game.Music.clip.name);
        Host.Tap();
        Assert.True(TouchController.instance.isGame);
        Assert.Equal(RoadSpawner.instance.greenColor, RoadSpawner.instance.groundMat.color);
    }

    [Fact]
    public void ATapJustAfterTheFinishIsIgnoredAndOneWhileTheCarStillStopsStartsALevelThatDrivesOn()
    {
        Game.Start();
        Host.Tap();
        // Play ends at the finish; a tap 0.2 s later is ignored, but once the car is
        // straightening, 0.8 s after the finish, a tap starts level 2 and the car drives more than
        // 100 units past its stop point.
        Assert.True(Game.RunUntil(() => !TouchController.instance.isGame, 45));
        Host.Run(0.2f);
        Host.Tap();
        Assert.False(TouchController.instance.isGame);
        Host.Run(0.6f);
        Assert.True(Game.Car.setStraight);
        float stop = Game.Active("finishRoad")[0].GetComponent<FinishRoad>().pointForCar.transform.position.z;
        Host.Tap();
        Host.Run(15);
        Assert.Equal(2, MoneyLevelController.instance.level);
        Assert.True(TouchController.instance.isGame);
        Assert.True(Game.Car.carMove);
        Assert.True(Game.Player.transform.position.z > stop + 100);
    }

    [Fact]
    public void ArrivingCarsAreSentToTheirEndPointsAndCounted()
    {
        Game.Start();
        Host.Tap();
        // tookCars is set by hand as if two cars were freed; the car is spawned 20 units before
        // the finish, set up with Init, then moved to 10 units before it.
        CarsController.instance.tookCars = 2;
        var finish = Game.Active("finishRoad")[0];
        var car = Game.Spawn("CarPrefab1", 0, finish.transform.position.z - 20);
        car.GetComponent<NewCarAI>().Init();
        Game.Place(car, 0, finish.transform.position.z - 10);
        Host.Run(0.1f);
        // Within 0.1 s the car counts as arrived and is sent to an end point 7 units to the left
        // or right.
        Assert.True(car.GetComponent<NewCarAI>().finish);
        Assert.Equal(1, CarsController.instance.carsArrived);
        Assert.Contains(car.GetComponent<NewCarAI>().firstPoint.x, new[] { -7f, 7f });
    }

    [Fact]
    public void LevelEndsWhenAllArriveAfterTwoSecondsWithoutOneOrAtOnceWithNoneFreed()
    {
        Game.Start();
        Host.Tap();
        var cars = CarsController.instance;
        // Two freed and two arrived ends the level within 2.5 s: level 2 and play stopped.
        cars.tookCars = 2;
        cars.CarArrived();
        cars.CarArrived();
        Host.Run(2.5f);
        Assert.Equal(2, MoneyLevelController.instance.level);
        Assert.False(TouchController.instance.isGame);

        // isGame is set back by hand so play counts as running again; with tookCars 3 and one more
        // arrival, the level has not ended 1.5 s later but has by 3 s.
        TouchController.instance.isGame = true;
        cars.tookCars = 3;
        cars.CarArrived();
        Host.Run(1.5f);
        Assert.Equal(2, MoneyLevelController.instance.level);
        Host.Run(1.5f);
        Assert.Equal(3, MoneyLevelController.instance.level);

        TouchController.instance.isGame = true;
        // CheckCars ends play at once, and the level count rises within a second.
        cars.CheckCars();
        Assert.False(TouchController.instance.isGame);
        Host.Run(1);
        Assert.Equal(4, MoneyLevelController.instance.level);
    }

    [Fact]
    public void SeasonsCycleSnowGreenDesertByLevel()
    {
        Game.Start();
        var objects = ObjectsAndObsatcles.instance;
        var expected = new[] { ObjectsAndObsatcles.Seasons.snow, ObjectsAndObsatcles.Seasons.green, ObjectsAndObsatcles.Seasons.desert };
        // Level n maps to index (n - 1) % 3: level 4 gives 3 % 3 = 0, snow, and level 5 gives
        // green; snowfall on the car shows only on levels 1, 4 and 7.
        for (int level = 1; level <= 7; level++)
        {
            MoneyLevelController.instance.level = level;
            objects.ChangeSeason();
            Assert.Equal(expected[(level - 1) % 3], objects.actualSeason);
            Assert.Equal(level % 3 == 1, Game.Car.snowingParticle.activeSelf);
        }
        // Level 0 is checked apart because (0 - 1) % 3 is -1 in C#, outside the array; the game
        // still gives snow.
        MoneyLevelController.instance.level = 0;
        objects.ChangeSeason();
        Assert.Equal(ObjectsAndObsatcles.Seasons.snow, objects.actualSeason);
    }

    [Fact]
    public void ProgressIsSavedAndLoadedInTheNextRun()
    {
        Game.Start();
        // Values are changed in memory and saved, then the run restarts with fresh: false so they
        // come back from prefs; level 5 gives (5 - 1) % 3 = 1, green.
        MoneyLevelController.instance.money = 30;
        MoneyLevelController.instance.level = 5;
        SkinsController.instance.skinsList[1].unlocked = true;
        SkinsController.instance.actualSkin = 1;
        SaveController.instance.Save();
        Game.Start(fresh: false);
        Assert.Equal(30, MoneyLevelController.instance.money);
        Assert.Equal(5, MoneyLevelController.instance.level);
        Assert.True(SkinsController.instance.skinsList[1].unlocked);
        Assert.Equal(ObjectsAndObsatcles.Seasons.green, ObjectsAndObsatcles.instance.actualSeason);
        Host.Run(1);
        Assert.Equal(SkinsController.instance.skinsList[1].reference, Game.Car.carBody);
    }

    [Fact]
    public void RoadBehindIsHiddenAndBridgesKeepComingAhead()
    {
        Game.Start();
        Host.Tap();
        // After 12 s, road pieces more than 40 units behind the player and harvest objects more
        // than 8 behind are switched off.
        Host.Run(12);
        float z = Game.Player.transform.position.z;
        Assert.All(RoadSpawner.instance.transform.Cast<Transform>().Where(t => z - t.position.z > 40), t => Assert.False(t.gameObject.activeSelf));
        Assert.All(PoolerHarvest.instance.transform.Cast<Transform>().Where(t => z - t.position.z > 8), t => Assert.False(t.gameObject.activeSelf));
        Host.Run(33);
        // By 45 s the finish is reached; CarContinue drives on, and 30 seconds later the car is
        // past z = 600 with a bridge still active ahead.
        CarsController.instance.CarContinue();
        Host.Run(30);
        Assert.True(Game.Player.transform.position.z > 600);
        Assert.Contains(Game.Active("bridge"), b => b.transform.position.z > Game.Player.transform.position.z);
    }
}
