/// <summary>
/// Loops the hold animation while shielded, with no per-frame logic, and accepts only death,
/// EnemyAttack or EnemyShieldOver as the next state.
/// </summary>
public class EnemyShield : EnemyState {
	public override string stateType { get { return State.EnemyShield; } }

	public override void DidEnter(State previousState){
		base.DidEnter(previousState);
        enemy.enemyNode.sa.setAnimation(enemy.holdAnime, true);
	} 

	public override bool IsValidNextState(State nextState){
		return nextState != null 
            && (nextState.stateType == enemy.deathStateType || nextState.stateType == State.EnemyAttack
            || nextState.stateType == State.EnemyShieldOver); 
	}
}
