/*
 * Hides all skins, then shows one chosen at random; a null or empty list leaves the object
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetRandomVisual : MonoBehaviour
{
    public List<GameObject> skins;

    public void SetVisual()
    {

        if (skins == null || skins.Count == 0)
            return;

        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].activeSelf)
            {
                skins[i].SetActive(false);
            }
        }

        int numberToActivate = Random.Range(0, skins.Count);

        skins[numberToActivate].SetActive(true);

    }
}
