using System.Collections.Generic;

/// <summary>
/// 챕터 보상 설정.
/// </summary>
public class ChapterRewardConfig : NSConfigObject {
    /// <summary>
    /// 보상 기여도.
    /// </summary>
    public double rewardContribution {
        get;
        private set;
    }

    /// <summary>
    /// 보상 골드.
    /// </summary>
    public double rewardGold {
        get;
        private set;
    }

    /// <summary>
    /// 보상 명예.
    /// </summary>
    public double rewardHonor {
        get;
        private set;
    }

    /// <summary>
    /// 보상 코아휘르.
    /// </summary>
    public double rewardCoahuilite {
        get;
        private set;
    }

    /// <summary>
    /// 보상 간격.
    /// </summary>
    public int interval {
        get;
        private set;
    }

    /// <summary>
    /// 보상 받는 최소 스테이지 단계.
    /// </summary>
    public int minStage {
        get;
        private set;
    }

    /// <summary>
    /// 보상 받는 최대 스테이지 단계.
    /// </summary>
    public int maxStage {
        get;
        private set;
    }


    /// <summary>
    /// 데이터를 초기화한다. 
    /// </summary>
    public override void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);

        // Reward amounts are read as doubles, and each key must match its property name exactly.
        rewardContribution = parameters.doubleValue("rewardContribution");
        rewardGold = parameters.doubleValue("rewardGold");
        rewardHonor = parameters.doubleValue("rewardHonor");
        rewardCoahuilite = parameters.doubleValue("rewardCoahuilite");
        interval = parameters.intValue("interval");
        // minStage and maxStage together bound which stages grant this reward.
        minStage = parameters.intValue("minStage");
        maxStage = parameters.intValue("maxStage");
    }
}
