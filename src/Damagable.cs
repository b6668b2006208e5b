/// <summary>
/// Anything that takes hits, with listeners told of each.
/// </summary>
public interface Damagable {
	void damage(float amount);
	void addDamageEvent(DamageEvent damageEvent);
}
