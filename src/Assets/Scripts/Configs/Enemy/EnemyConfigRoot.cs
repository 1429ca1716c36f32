/*
 * Reads the enemy configs, keyed by enemy id, from the "config" entry of the given dictionary. It
 * then builds two lists of distinct class and character pairs: one for the enemies themselves and
 * one for the bullets they fire, which includes each shoot config's dropout bullet. Both lists are
 * filled once, in the constructor. getEnemyConfig returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyConfigRoot
{
    public Dictionary<int, EnemyConfig> enemyConfigs { get; private set; }
    public List<UnitStackConfig> stackConfigs { get; private set; }
    public List<UnitStackConfig> bulletStackConfigs { get; private set; }

    public EnemyConfigRoot(Dictionary<string, object> config)
    {
        this.enemyConfigs = DictionaryConvert.objectDictValueByDict<EnemyConfig>(config, "config");
        this.stackConfigs = new List<UnitStackConfig>();
        this.bulletStackConfigs = new List<UnitStackConfig>();

        foreach (KeyValuePair<int, EnemyConfig> kvp in this.enemyConfigs)
        {
            // A pair is added only when FindIndex finds no entry whose class name and character
            // both match, so repeated enemy kinds add one entry.
            if (IntConvert.isNotFound(this.stackConfigs.FindIndex(x => x.className == kvp.Value.enemyClass && x.character == kvp.Value.characterString)))
            {
                this.stackConfigs.Add(new UnitStackConfig(kvp.Value.enemyClass, kvp.Value.characterString));
            }
            EnemyShootConfig shootConfig = kvp.Value.shootConfig;
            if (shootConfig != null)
            {
                if (IntConvert.isNotFound(this.bulletStackConfigs.FindIndex(x => x.className == shootConfig.bulletClass && x.character == shootConfig.character)))
                {
                    this.bulletStackConfigs.Add(new UnitStackConfig(shootConfig.bulletClass, shootConfig.character));
                }
                // Only the first level of dropout is followed here; a dropout's own dropout is not
                // visited.
                shootConfig = shootConfig.dropout;
                if (shootConfig != null && IntConvert.isNotFound(this.bulletStackConfigs.FindIndex(x => x.className == shootConfig.bulletClass && x.character == shootConfig.character)))
                {
                    this.bulletStackConfigs.Add(new UnitStackConfig(shootConfig.bulletClass, shootConfig.character));
                }
            }
        }
    }

    public EnemyConfig getEnemyConfig(int enemyId)
    {
        return DictionaryConvert.objectValue<int, EnemyConfig>(this.enemyConfigs, enemyId, null);
    }
}
