/// <summary>
/// Raised by PlayerUI after a hero level-up.
/// </summary>
public delegate void HeroLvUpEvent();
