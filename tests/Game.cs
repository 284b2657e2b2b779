using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game the way the host program does and reads its objects.</summary>
static class Game
{
    public static string Start(int seed = 1, bool fresh = true, string culture = "en-US")
    {
        if (fresh) PlayerPrefs.DeleteAll();
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
        UnityEngine.Random.InitState(seed);
        Time.timeScale = 1;
        Host.quit = false;
        Host.Start();
        return Host.Run(1.5f);
    }

    public static GameObject Player => CarsController.instance.player;
    public static CarMove Car => Player.GetComponent<CarMove>();
    public static UIController UI => UIController.instance;
    public static AudioSource Music => SoundController.instance.GetComponent<AudioSource>();
    public static HashSet<string> Triggers(GameObject go) => go.GetComponent<Animator>().triggers;
    public static List<GameObject> Active(string pool) => ObjectPooler.instance.poolDictionary[pool].Where(o => o.activeSelf).ToList();
    public static GameObject Spawn(string pool, float x, float z) => ObjectPooler.instance.SpawnFromPool(pool, new Vector3(x, 0, z), Quaternion.identity);

    public static void Place(GameObject go, float x, float z) => go.transform.position = new Vector3(x, go.transform.position.y, z);

    /// <summary>Runs frames until the condition holds or the seconds are up.</summary>
    public static bool RunUntil(System.Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Host.Run(1f / 60);
        return condition();
    }

    /// <summary>Starts a level with the player beside the first parked car's Block.</summary>
    public static SideRoadWithCar StartBesideParkedCar()
    {
        Start();
        Host.Tap();
        var side = ObstaclesController.instance.roads[0].GetComponent<SideRoadWithCar>();
        Place(Player, side.right ? 3.4f : -3.4f, Player.transform.position.z);
        return side;
    }
}
