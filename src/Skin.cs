/*
 * Asset holding a skin's menu icon, buy-button flag and default unlock flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Skin", menuName = "Skins/Skin", order = 1)]
public class Skin : ScriptableObject
{
    public Sprite Icon; // obrázok v menu
    public bool buyButton;
    public bool defaultUnlocked;
}
