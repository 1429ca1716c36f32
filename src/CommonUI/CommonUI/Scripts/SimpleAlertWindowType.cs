/// <summary>
/// Two alert window layouts: 0 for a lone OK button, 1 for confirm.
/// </summary>
public enum SimpleAlertWindowType
{
    OnlyOkBtn = 0,
    ConfirmBtn = 1,
}
