using UnityEngine;

/// <summary>
/// On a flying reward icon (gold, chip, diamond): Target is where it flies to, the local position of
/// the status bar counter it adds to. Set on the prefab.
/// </summary>
public class GoldChest : MonoBehaviour
{
    public Vector3 Target;
}
