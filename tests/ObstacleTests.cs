/*
 * Tests for the game's obstacle behaviour, run against the live scene through the Game and Host
 * helpers. Each test first resets the game with Game.Start or Game.StartBesideParkedCar. It then
 * usually taps to begin a run, advances simulated time with Host.Run or Game.RunUntil, and checks
 * pooled objects found through Game.Active, the controller singletons and the player car's flags.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    /// <summary>
    /// Read fresh on every use, so it gives the player's z after the latest Host.Run rather than at
    /// test start.
    /// </summary>
    static float Z => Game.Player.transform.position.z;

    [Fact]
    public void OnValidateKeepsTheRatesSummingToOne()
    {
        Game.Start();
        var o = ObstaclesController.instance;
        // The first call settles the default rates. After truck is set to 0.5, the remaining 0.5
        // must be split evenly, 0.25 each. A zero rate must then be lifted to 0.0001, with the
        // other two still summing to about 1.
        o.gameObject.SendMessage("OnValidate", null);
        o.truckSpawnRate = 0.5f;
        o.gameObject.SendMessage("OnValidate", null);
        Assert.Equal(0.25f, o.carsAndSmallSpawnRate, 4);
        Assert.Equal(0.25f, o.droppingSpawnRate, 4);
        o.carsAndSmallSpawnRate = 0;
        o.gameObject.SendMessage("OnValidate", null);
        Assert.Equal(0.0001f, o.carsAndSmallSpawnRate, 6);
        Assert.Equal(1, o.truckSpawnRate + o.droppingSpawnRate, 3);
    }

    [Fact]
    public void RatesPickTheGroupsAndParkedCarPiecesGetNoDroppingOrMovableOnes()
    {
        Game.Start(3);
        var o = ObstaclesController.instance;
        (o.truckSpawnRate, o.droppingSpawnRate, o.carsAndSmallSpawnRate) = (1, 0, 0);
        Host.Tap();
        Assert.Empty(o.droppingObsScript.floatingObjects);
        Assert.NotEmpty(Game.Active("truck"));

        Game.Start(4);
        o = ObstaclesController.instance;
        (o.truckSpawnRate, o.droppingSpawnRate, o.carsAndSmallSpawnRate) = (0, 0.5f, 0.5f);
        Host.Tap();
        Assert.Empty(Game.Active("truck"));
        Assert.NotEmpty(o.droppingObsScript.floatingObjects);
        // Collects the z of every road piece carrying a parked car. Each dropping object, snow
        // roll and crossing car must then be at least 14 units from all of them. For example, a
        // piece at z=200 rules out 186 < z < 214.
        var carPieces = o.roads.Where(r => r.GetComponent<SideRoadWithCar>()).Select(r => r.transform.position.z).ToList();
        var dropped = o.droppingObsScript.floatingObjects.Concat(Game.Active("snowRoll")).Concat(Game.Active("crossingCar"));
        Assert.All(dropped, d => Assert.DoesNotContain(carPieces, z => Mathf.Abs(d.transform.position.z - z) < 14));
    }

    [Fact]
    public void TheDesertFinishGetsAGate()
    {
        Game.Start();
        // Level 3 followed by ChangeSeason must give a finish whose desert object is active and
        // whose gate sits exactly on pointForGate.
        MoneyLevelController.instance.level = 3;
        ObjectsAndObsatcles.instance.ChangeSeason();
        Host.Tap();
        var finish = Game.Active("finishRoad")[0].GetComponent<FinishRoad>();
        Assert.True(finish.desertGO.activeSelf);
        Assert.Contains(Game.Active("gate"), g => g.transform.position == finish.pointForGate.transform.position);
    }

    [Fact]
    public async Task DroppingObjectsHangWithAWarningAndFallWhenThePlayerNears()
    {
        Game.Start();
        Host.Tap();
        Host.Run(1.2f);
        var drop = ObstaclesController.instance.droppingObsScript;
        // Lays out dropping obstacles on the first SideRoad piece. The newest object must hang at
        // y=100, with a warning marker below it at y=0.1.
        drop.SetDroppingObstacles(ObstaclesController.instance.roads.First(r => r.GetComponent<SideRoad>()));
        var obj = drop.floatingObjects.Last();
        Assert.Equal(100, obj.transform.position.y);
        Assert.Contains(Game.Active("dropWarning"), w => w.transform.position == new Vector3(obj.transform.position.x, 0.1f, obj.transform.position.z));
        // Putting the player 35 units before the object, off to the side at x=30, must make it
        // fall to y<=-3 within a second and play droppingSound.
        Game.Place(Game.Player, 30, obj.transform.position.z - 35);
        Host.Run(1);
        Assert.True(obj.transform.position.y <= -3);
        Assert.Equal(SoundController.instance.droppingSound, SoundController.instance.engineSound.lastOneShot);

        // With every dropping object in use, the layout gives up instead of spinning.
        foreach (var icicle in ObjectPooler.instance.poolDictionary["icicle"]) icicle.SetActive(true);
        // Saved so the test can check that the failed layout added nothing.
        int floating = drop.floatingObjects.Count;
        // Runs on a worker thread with a 5 second limit, so a layout that never finds a free
        // icicle fails the test instead of hanging it.
        var layout = Task.Run(() => drop.SetDroppingObstacles(ObstaclesController.instance.roads.First(r => r.GetComponent<SideRoad>())));
        Assert.Same(layout, await Task.WhenAny(layout, Task.Delay(5000)));
        Assert.Equal(floating, drop.floatingObjects.Count);
    }

    [Fact]
    public void MovableObstaclesMoveOrRollStopOnACrashAndAreHiddenFarBehind()
    {
        Game.Start();
        Host.Tap();
        var roll = Game.Spawn("snowRoll", -9, 100);
        var crossing = Game.Spawn("crossingCar", -9, 110);
        // Both objects start at x=-9 facing 270 degrees. With the player at z=75, both must move
        // toward +x, and the inner ball must spin.
        roll.transform.rotation = crossing.transform.rotation = Quaternion.Euler(0, 270, 0);
        Transform roller = roll.transform.GetChild(0), ball = roller.GetChild(0);
        Quaternion spin = ball.localRotation;
        Game.Place(Game.Player, 0, 75);
        Host.Run(0.5f);
        Assert.True(roller.position.x > -8.5f);
        Assert.True(crossing.transform.position.x > -8.5f);
        Assert.NotEqual(spin, ball.localRotation);
        // A crash must stop the roller at once.
        Game.Car.crashed = true;
        Host.Run(0.1f);
        Assert.False(roller.GetComponent<MoveObst>().canMove);
        Game.Car.crashed = false;
        // At z=220 the objects at z=100 and 110 are more than 100 units behind, so both must be
        // deactivated.
        Game.Place(Game.Player, 0, 220);
        Host.Run(0.1f);
        Assert.False(roll.activeSelf);
        Assert.False(crossing.activeSelf);
    }

    [Fact]
    public void GateOpensWhenThePlayerComesWithinItsDistance()
    {
        Game.Start();
        var gate = Game.Spawn("gate", 0, 100).GetComponent<GateObst>();
        gate.Init();
        Host.Run(0.2f);
        // The gate at z=100 waits while the player is far away. At z=75, 25 units off, it must
        // open and move gateL off its origin.
        Assert.True(gate.wait);
        Game.Place(Game.Player, 0, 75);
        Host.Run(0.5f);
        Assert.False(gate.wait);
        Assert.NotEqual(Vector3.zero, gate.gateL.transform.localPosition);
    }

    [Fact]
    public void ADestructibleShovedByThePloughBreaksWithParticleAndSound()
    {
        Game.Start();
        Host.Tap();
        Host.Run(1.2f);
        // Spawned 8 units ahead of the moving car, so the plough reaches it. It must break within
        // 3 seconds, with the wood sound and a playing snow particle.
        var box = Game.Spawn("woodBox", 0, Z + 8);
        Assert.True(Game.RunUntil(() => !box.activeSelf, 3));
        Assert.Equal(SoundController.instance.drevoSound, SoundController.instance.engineSound.lastOneShot);
        Assert.Contains(Game.Active("ParticleSnow"), p => p.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void AnObstacleShovedIntoABlockFreesItsCarAndOneAtTheFinishVanishes()
    {
        Game.Start();
        Host.Tap();
        var side = ObstaclesController.instance.roads[0].GetComponent<SideRoadWithCar>();
        var parkedCar = side.right ? side.BlockRight : side.BlockLeft;
        // The sign mirrors positions to whichever side holds the parked car. The player drives at
        // 1.5 units out, and the obstacle car is placed 2 units further out, 8 units before the
        // block.
        float sign = side.right ? 1 : -1;
        Game.Place(Game.Player, 1.5f * sign, Z);
        Game.Spawn("obstacleCar", 3.5f * sign, parkedCar.transform.parent.position.z - 8);
        Assert.True(Game.RunUntil(() => CarsController.instance.tookCars == 1, 8));
        Assert.False(parkedCar.activeSelf);
        // Freeing the car must not pull the player out of its lane, so |x| stays between 1.4 and
        // 1.6.
        Assert.InRange(Mathf.Abs(Game.Player.transform.position.x), 1.4f, 1.6f);

        // A cone 10 units before the finish must vanish within 0.1 seconds, even though the player
        // is nowhere near it.
        var cone = Game.Spawn("cone", 0, Game.Active("finishRoad")[0].transform.position.z - 10);
        Host.Run(0.1f);
        Assert.False(cone.activeSelf);
    }

    [Fact]
    public void TheMillTurnsAndTheGroundJumpsAheadOfThePlayer()
    {
        Game.Start();
        var blades = Game.Spawn("mill", 20, 50).transform.GetChild(0);
        Quaternion turn = blades.localRotation;
        Host.Run(0.2f);
        Assert.NotEqual(turn, blades.localRotation);
        // The ground must jump forward exactly 120 units once the player has moved on after the
        // tap.
        var ground = Scenes.roots.First(g => g.name == "Ground").transform;
        float z = ground.position.z;
        Host.Tap();
        Assert.True(Game.RunUntil(() => ground.position.z > z, 8));
        Assert.Equal(z + 120, ground.position.z);
    }

    [Fact]
    public void AHardObstacleSlowsTheCarThenExplodesItAndTheEndSplashFollows()
    {
        Game.Start();
        Host.Tap();
        Host.Run(1.2f);
        // The truck is turned across the road 8 units ahead of the car. The hard hit must first
        // set hardObst and play hardObstSound without crashing the car. Only later must it explode
        // the car, hide its body and show the crash UI.
        Game.Spawn("truck", 0, Z + 8).transform.rotation = Quaternion.Euler(0, 270, 0);
        Assert.True(Game.RunUntil(() => Game.Car.hardObst, 2));
        Assert.Equal(SoundController.instance.hardObstSound, SoundController.instance.engineSound.lastOneShot);
        Assert.False(Game.Car.crashed);
        Assert.True(Game.RunUntil(() => Game.Car.crashed, 3));
        Assert.True(Game.Car.explosionParticle.activeSelf);
        Assert.False(Game.Car.AllCar.activeSelf);
        Assert.Contains("Show", Game.Triggers(Game.UI.CrashedUI));
        // After 3.5 more seconds, the camera zoom and the end splash must both have been
        // triggered.
        Host.Run(3.5f);
        Assert.Contains("Zoom", Camera.main.transform.GetChild(0).GetComponent<Animator>().triggers);
        Assert.Contains("Show", Game.Triggers(Game.UI.EndSplashUI));
    }

    [Fact]
    public void HittingAConvoyCarExplodesOnceAndEveryCarShowsACrashEmoji()
    {
        var side = Game.StartBesideParkedCar();
        // Waits until the parked car has joined the convoy, then gives it 6 seconds to fall in
        // behind.
        Game.RunUntil(() => CarsController.instance.tookCars == 1, 8);
        Host.Run(6);
        var car = side.MyCar;
        // Moving the convoy car 4 units ahead of the player must crash the player, freeze the
        // car's body and show one of the crash emojis.
        Game.Place(car, Game.Player.transform.position.x, Z + 4);
        Host.Run(0.05f);
        Assert.True(Game.Car.crashed);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.Contains(car.GetComponent<NewCarAI>().Emoji.GetComponent<SpriteRenderer>().sprite, ObjectsAndObsatcles.instance.crashEmojis);
        Game.Car.explosionParticle.SetActive(false);
        // Hides the explosion and moves the car away and back. A second contact must not explode
        // again.
        Game.Place(car, 30, Z);
        Host.Run(0.05f);
        Game.Place(car, Game.Player.transform.position.x, Z + 3);
        Host.Run(0.05f);
        Assert.False(Game.Car.explosionParticle.activeSelf);
    }

    [Fact]
    public void PoolsRecycleTheOldestFreeObjectAndGiveNothingWhenAllAreActive()
    {
        Game.Start();
        // Here the gate pool yields 3 distinct objects. A fourth request, and a request for an
        // unknown pool, must both return null.
        var spawned = Enumerable.Range(0, 3).Select(i => Game.Spawn("gate", 0, 500 + i)).ToList();
        Assert.Equal(3, spawned.Distinct().Count());
        Assert.Null(Game.Spawn("gate", 0, 600));
        Assert.Null(Game.Spawn("noSuchPool", 0, 600));
        spawned[1].SetActive(false);
        // Once the middle gate is freed, it must be the one handed out, and each gate must keep
        // its own child doors.
        Assert.Same(spawned[1], Game.Spawn("gate", 0, 700));
        Assert.Equal(spawned[0].transform, spawned[0].GetComponent<GateObst>().gateL.transform.parent);
    }
}
