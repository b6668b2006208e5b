/// <summary>
/// Receives the animation events of an attack, ready and death.
/// </summary>
public interface AnimationProccedable {
	void doAttack();
	void doReady();
	void doDie();
}
