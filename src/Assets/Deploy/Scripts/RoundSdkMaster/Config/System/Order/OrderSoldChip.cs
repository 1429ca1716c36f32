/*
 * Reads the single sold-chip setting, shipsChipCount, from a pool's optional "soldChip" block.
 */
using System.Collections.Generic;

public class OrderSoldChipConfig
{
    public int shipsChipCount { get; private set; }

    public void initialize(Dictionary<string, object> parameters)
    {
        shipsChipCount = DictionaryConvert.intValue(parameters, "shipsChipCount");
    }
}
