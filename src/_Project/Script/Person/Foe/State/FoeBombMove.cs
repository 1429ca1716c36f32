/*
 * Move state for an enemy that blows itself up. When the base move reaches its over action, a bomb
 * timer starts and the move keeps checking for attacks. Once the enemy's accumulated bomb time
 * reaches the config's suicideTime, the state ends and hands over to BombFoeDeath.
 */
using UnityEngine;

public class FoeBombMove: FoeMove{
	//===需要初始化===
	public bool _startBomb;
	public float _bombTime;

	//===需要释放===
	//===需要释放===(多个状态共用数据需要手动释放)
    //===不需要释放===
    public override string stateType{
        get{
            return State.FoeBombMove;
        }
    }

	public override string _nextStateType {
		get {
			return State.BombFoeDeath;
		}
	}

    public FoeBombMoveConfig moveConfig{
        get;
        private set;
    }

	public override void DidEnter (State previousState) {
		base.DidEnter (previousState);

		_startBomb = false;
		// Copied from config on every entry.
		_bombTime = moveConfig.suicideTime;
	}

	public override void Update (float dt) {
		base.Update (dt);
		if (_startBomb) {
			// The accumulated time is stored on the enemy and is not reset here, so it carries
			// across re-entries.
			enemy.currentBombTime += dt;
			if (enemy.currentBombTime >= _bombTime) {
				_startBomb = false;
				stateOver ();
			}
		}
	}

	public override void WillExit (State nextState, bool disposed) {
        _startBomb = false;
		base.WillExit (nextState, disposed);
	}

	public override void LoadConfig ()
	{
		base.LoadConfig ();
        // A direct cast, so a config of any other type throws InvalidCastException.
        moveConfig = (FoeBombMoveConfig)config;
	}

	public override void UnloadConfig ()
	{
		base.UnloadConfig ();

        moveConfig = null;
	}
   
    public override void runOverAction(){
        // Replaces the base over action: the timer is started and the move returns to attack
        // checking instead.
        _startBomb = true;
        status = FoeMoveStatus.CheckAttack;
    }
}
