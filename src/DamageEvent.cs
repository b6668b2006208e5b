/// <summary>
/// Damage listener: the amount taken and the hit points left.
/// </summary>
public delegate void DamageEvent(float amount, float hpLeft);
