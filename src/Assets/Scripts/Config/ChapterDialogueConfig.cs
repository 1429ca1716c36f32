using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 챕터 대화 설정.
/// </summary>
public class ChapterDialogueConfig {
    /// <summary>
    /// 대화 목록.
    /// </summary>
    public List<string> dialogues {
        get;
        private set;
    }   

    /// <summary>
    /// 재생 순서.
    /// </summary>
    public List<int> sequence {
        get;
        private set;
    }   
    
    
    /// <summary>
    /// 생성자. 
    /// </summary>
    public ChapterDialogueConfig(Dictionary<string, object> parameters) {
        sequence = parameters.intListValue("sequence");

        dialogues = new List<string>();
        List<object> dialogueList = parameters.listValue("dialogue"); 
        if (dialogueList != null) {
            foreach (object element in dialogueList) {
                // Config order is kept, so sequence number n means the n-th entry here.
                dialogues.Add(element.toDictionary().stringValue("desc"));
            }
        }
    }

    /// <summary>
    /// 대화를 반환한다.
    /// </summary>
    public string getDialogue(int index) {
        int dialogueIndex = IC.NotFound;
        if (index < sequence.Count) {
            // Sequence values are 1-based and clamped: with 4 dialogues, 3 gives dialogues[2] and
            // 9 gives dialogues[3].
            dialogueIndex = Mathf.Clamp(sequence[index] - 1, 0, dialogues.Count - 1);
        } else {
            // Past the end of the scripted sequence, the index comes from toCCRandomIndex.
            dialogueIndex = dialogues.Count.toCCRandomIndex();
        }

        // Throws when no "dialogue" entries were configured, since the list is then empty.
        return dialogues[dialogueIndex];
    }
}



/// <summary>
/// 챕터 대화 데이터.
/// </summary>
public class ChapterDialogueDataRoot : UnitSimpleData<ChapterDialogueConfigRoot> {
    /// <summary>
    /// 현재 대화 인덱스. key: 챕터 id. value: index.
    /// </summary>
    public Dictionary<int, int> indexes {
        get;
        private set;
	}
	
	
	/// <summary>
	/// 기본 데이터를 생성한다.
	/// </summary>
	public override void initialize() {
		base.initialize();
        
        indexes = new Dictionary<int, int>();
	}
	
	/// <summary>
	/// 설정 정보을 리로드한다.
	/// </summary>
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
    }
	
	/// <summary>
	/// 서버 전송용 데이터로 리로드한다.
	/// </summary>
	protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);

        Dictionary<string, object> indexDic = parameters.dictionaryValue("index");
        if (indexDic != null) {
            foreach (KeyValuePair<string, object> keyValue in indexDic) {
                // String keys become chapter ids; existing entries are overwritten, not cleared
                // first.
                indexes[keyValue.Key.toInt()] = keyValue.Value.toInt();
            }
        }
    }

    /// <summary>
    /// 대화를 반환한다.
    /// </summary>
    public string getDialogue(int chapterId) {
        int index = 0;
        // A chapter with no saved index starts at position 0.
        indexes.TryGetValue(chapterId, out index);
        string result = config.getDialogue(chapterId, index);

        // Advanced after reading, so the next call for this chapter moves to the following
        // position.
        index++;
        indexes[chapterId] = index;

        return result;
    }

    /// <summary>
    /// 저장 데이터로 변환한다.
    /// </summary>
    public override Dictionary<string, object> toCacheData() {
        // Uses the same "index" key that reloadDataByData reads back, so positions persist.
        cacheData["index"] = indexes;
        return base.toCacheData();
    }
}
