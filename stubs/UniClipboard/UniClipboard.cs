// Stand-in for UniClipboard (the system clipboard plugin): the text is kept in memory for the run.
public static class UniClipboard
{
    static string _text = string.Empty;

    public static void SetText(string text)
    {
        _text = text ?? string.Empty;
    }

    public static string GetText()
    {
        return _text;
    }
}
