/*
 * Maps chapter ids to dialogue sets read from the dialogue object, converting its string keys to
 * ints. getDialogue falls back to the entry under key 0 for chapters without their own set, so
 * that entry must exist. It then asks the chosen set for the indexed line.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterDialogueConfigRoot {

    /// <summary>
    /// 对话
    /// </summary>
    public Dictionary<int, ChapterDialogueConfig> dialogues { get; private set; }

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterDialogueConfigRoot() {
    }

    /// <summary>
    /// 构造
    /// </summary>
    public ChapterDialogueConfigRoot(Dictionary<string, object> parameters) {
        dialogues = new Dictionary<int, ChapterDialogueConfig>();
        foreach (KeyValuePair<string, object> c in DictionaryConvert.dictionaryValue(parameters, "dialogue")) {
            dialogues[ObjectConvert.toInt(c.Key)] = new ChapterDialogueConfig(ObjectConvert.toDictionary(c.Value));
        }
    }

    /// <summary>
    /// 获取对话
    /// </summary>
    public string getDialogue(int chapterId, int index) {
        ChapterDialogueConfig config = null;
        if (!dialogues.TryGetValue(chapterId, out config)) {
            config = dialogues[0];
        }
        return config.getDialogue(index);

    }
}
