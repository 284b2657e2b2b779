/*
 * Supplies randomly chosen object name strings for the current season and category. ChangeSeason
 * derives the season from the level in MoneyLevelController, cycling through three seasons, and
 * switches the player's snow particle. SetActualSeason then points the active SeasonType at the
 * matching inspector set. GetRandomStringAcctualSeason draws from that set. So SetActualSeason
 * must run before any draw, and again after each season change.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsAndObsatcles : MonoBehaviour
{
    /// <summary>
    /// Shared access point that other scripts use to reach this component.
    /// </summary>
    public  static ObjectsAndObsatcles instance;

    [Header("Emojis")]
    public List<Sprite> goodEmojis;
    public List<Sprite> crashEmojis;
    public List<Sprite> badEmojis;


    /// <summary>
    /// Stays null until SetActualSeason assigns it, because it is private and not serialized.
    /// </summary>
    SeasonType actualSeasonType;
    public Seasons actualSeason;

    [Header("Default objects")]
    public string[] lamp;
    public string[] gate;


    [Header("Seasons")]
    [SerializeField] public SeasonType winter;
    [SerializeField] public SeasonType green;
    [SerializeField] public SeasonType desert;

    private void Awake()
    {
        // Only the first instance registers. Later ones log and return but remain alive.
        if (instance != null)
        {
            Debug.Log("instance ObjectsAndObsatcles used");
            return;
        }

        instance = this;
    }

    public enum ObjectType
    {
        HousesL,
        HousesR,
        Trees,
        Fences,
        Trucks,
        Cars,
        Small,
        Destroyable,
        Dropping,
        Rollable
    }

    public enum Seasons
    {
        snow,
        green,
        desert
    }

    [System.Serializable]
    public class SeasonType
    {
        public string[] HousesL;
        public string[] HousesR;
        public string[] Trees;
        public string[] Fences;
        public string[] Trucks;
        public string[] Cars;
        public string[] Small;
        public string[] Destroyable;
        public string[] Dropping;
        public string[] Rollable;
    }

    public Seasons IsSeasonType()
    {
        return actualSeason;
    }
    

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1. An
    /// empty array gives index 0 and throws IndexOutOfRangeException.
    /// </summary>
    public string GetRandomString(string[] obj)
    {
        return (obj[Random.Range(0, obj.Length)]);
    }

    public void ChangeSeason()
    {
        int lvl = MoneyLevelController.instance.level;
        // Folds the level into 1..3 so the seasons repeat every three levels. For example, level 5
        // becomes 2 and level 3 stays 3.
        while(lvl > 3)
        {
            lvl-= 3;
        }

        // Shifts to 0..2 for the switch. Level 5 gives 1, which is green. A level of 0 or below
        // gives a negative value that matches no case, so the season is left unchanged.
        lvl--;

        switch (lvl)
        {
            case 0:
                actualSeason = Seasons.snow;
                CarsController.instance.player.GetComponent<CarMove>().snowingParticle.SetActive(true);
                break;
            case 1:
                actualSeason = Seasons.green;
                CarsController.instance.player.GetComponent<CarMove>().snowingParticle.SetActive(false);
                break;
            case 2:
                actualSeason = Seasons.desert;
                CarsController.instance.player.GetComponent<CarMove>().snowingParticle.SetActive(false);
                break;
        }

    }

    public void SetActualSeason()
    {
        // Only the reference is stored, so SeasonType arrays edited in the inspector are seen
        // through actualSeasonType.
        switch (actualSeason)
        {
            case Seasons.snow:
                actualSeasonType = winter;
                break;
            case Seasons.green:
                actualSeasonType = green;
                break;
            case Seasons.desert:
                actualSeasonType = desert;
                break;
        }
    }

    public string GetRandomStringAcctualSeason(ObjectType obj)
    {
        // Stays null only if obj matches none of the cases.
        string result = null;

        switch (obj)
        {
            case ObjectType.HousesL:
                result = GetRandomString(actualSeasonType.HousesL);
                break;

            case ObjectType.HousesR:
                result = GetRandomString(actualSeasonType.HousesR);
                break;
                
            case ObjectType.Trees:
                result = GetRandomString(actualSeasonType.Trees);
                break;
                
            case ObjectType.Fences:
                result = GetRandomString(actualSeasonType.Fences);
                break;
                
            case ObjectType.Trucks:
                result = GetRandomString(actualSeasonType.Trucks);
                break;
                
            case ObjectType.Cars:
                result = GetRandomString(actualSeasonType.Cars);
                break;
                
            case ObjectType.Small:
                result = GetRandomString(actualSeasonType.Small);
                break;
                
            case ObjectType.Destroyable:
                result = GetRandomString(actualSeasonType.Destroyable);
                break;

            case ObjectType.Dropping:
                result = GetRandomString(actualSeasonType.Dropping);
                break;

            case ObjectType.Rollable:
                result = GetRandomString(actualSeasonType.Rollable);
                break;
        }

        return result;
    }
}
