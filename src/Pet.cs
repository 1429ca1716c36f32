/*---------------------------------------------
 * Abstract:		pet
 *---------------------------------------------*/
public class Pet : Unit
{
	#region Parameter

	public WeaponInstanceData petData { get; private set; }
	public EducationUI.PetNode petNode { get; private set; }

	public virtual string attackStateType { get { return "PetAttack"; } }
	public virtual string deathStateType { get { return "PetDeath"; } }
	/// <summary>
	/// The list handed to the state machine at creation; it must contain "PetPrepare", the state
	/// createExtraParts starts in.
	/// </summary>
	public virtual string[] stateTypes { get { return new[] { attackStateType, deathStateType, "PetPrepare", "PetMove", "PetAttack" }; } }

	#endregion
	#region Implements of Unit

	protected override void prepareCreate()
	{
		base.prepareCreate();

		// If the "data" entry is not a WeaponInstanceData, petData is null and createNode passes
		// null to popPetNode.
		petData = _config["data"] as WeaponInstanceData;
	}

	protected override void createNode()
	{
		base.createNode();

		petNode = mainNode.popPetNode(petData);
		// Also stored as node, the field that deleteNode hands back to mainNode.
		node = petNode;
		petNode.SetPivot(0.5f, 1, true);
		mainNode.petLayer.AddChild(petNode);
		petNode.y = mainNode.petLayer.height;
	}

	protected override void createExtraParts()
	{
		base.createExtraParts();

		// Reload runs before Begin so the machine starts from "PetPrepare" with these state types
		// loaded.
		stateMachine.Reload(stateTypes, "PetPrepare");
		stateMachine.Begin();
	}
	
	protected override void deleteExtraParts()
	{
		base.deleteExtraParts();
	}

	public override void pause()
	{
		base.pause();

		// A time scale of 0 freezes sa's playback; resume sets it to 1, so any other speed set on
		// it earlier is not restored.
		petNode.sa.timeScale = 0;
	}
	
	public override void resume()
	{
		base.resume();

		petNode.sa.timeScale = 1;
	}

	protected override void deleteNode()
	{
		mainNode.pushEnemyNode(node);

		base.deleteNode();
	}

	#endregion
	#region Implements of IUnit

	public virtual void enterAttackState()
	{
		// Targets attackStateType, so a subclass that overrides that name changes where this goes.
		stateMachine.TryEnter(attackStateType);
	}
	
	#endregion
}
