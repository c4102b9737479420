using UnityEngine;

/// <summary>
/// A pick-up object. Crosshair shows infoObjName while the player aims at it.
/// </summary>
public class Obj : MonoBehaviour
{
    public string infoObjName;
}
