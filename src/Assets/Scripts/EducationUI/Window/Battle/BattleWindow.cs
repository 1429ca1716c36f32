/// <summary>
/// Battle popup base that increments the pause count on init and decrements it on immediate hide.
/// </summary>
public class BattleWindow<T> : PopupWindow<T> where T : FairyGUI.GComponent {


    protected override void OnInit() {
        base.OnInit();
        educationNode.increasePauseCount();
    }


    public override void HideImmediately() {
        educationNode.decreasePauseCount();
        base.HideImmediately();
    }
}
