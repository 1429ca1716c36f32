using UnityEngine;
using DG.Tweening;


/// <summary>
/// 책 섹션 데이터.
/// </summary>
public class ChapterBookSectionData {
    /// <summary>
    /// 스테이지 시작 인덱스.
    /// </summary>
    public int start {
        get;
        private set;
    }

    /// <summary>
    /// 스테이지 끝 인덱스 ( 포함 ).
    /// </summary>
    public int end {
        get;
        private set;
    }


    /// <summary>
    /// 생성자.
    /// </summary>
    public ChapterBookSectionData(int start, int end) {
        this.start = start;
        // end is inclusive: a section with start 0 and end 4 covers 5 stages (end - start + 1).
        this.end = end;
    }
}



/// <summary>
/// 챕터 결과.
/// </summary>
public class ChapterResult {
    /// <summary>
    /// 미완료. 처음 시작전 상태.
    /// </summary>
    public const int uncompleted = 0;

    /// <summary>
    /// 성공.
    /// </summary>
    public const int success = 1;

    /// <summary>
    /// 실패.
    /// </summary>
    public const int fail = 2;
}
