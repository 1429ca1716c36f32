/*
 * Keeps the raw rank parameter dictionary as given; the parameterless constructor leaves config
 * null.
 */
using System.Collections.Generic;

public class RankConfigRoot
{
    public Dictionary<string, object> config { get; private set; }

    public RankConfigRoot()
    {

    }
    public RankConfigRoot(Dictionary<string, object> parameters)
    {
        config = parameters;
    }
}
