/*
 * Asset pairing a sprite with a string identifier, created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Portrait", menuName = "Cutscenes/Portrait", order = 1)]
public class PortraitTemplate : ScriptableObject
{
    public Sprite spr;
    public string ID;
}
