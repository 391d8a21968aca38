/// <summary>
/// A hit on the current enemy: hud is where its damage numbers show.
/// </summary>
public delegate void AttackEvent(UnityEngine.Transform hud, bool isCrit, double damage);
