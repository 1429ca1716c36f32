/*
 * Config entry that pairs an integer id with a count read as a double.
 */
using System.Collections.Generic;

public class ObjectIdCount : NSConfigObject
{
    public double count{get; private set;}
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = parameters.intValue("id");
        count = parameters.doubleValue("count");
    }
}
