/*
 * Declares a callback taking an error title, code, popup type, confirm flag and restart callback.
 */
namespace GameHTTP
{
    public delegate void OnResponseError(string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action);
}
