/*
 * Builds guide steps and guide triggers by reflection from type names held in the guide
 * configuration, then initialises each one with that configuration. GuideData calls it once per
 * configured step in InitStep and once per trigger name in CreateCondition. A name that cannot be
 * resolved is logged with the guide id, the guide name and the step or trigger name.
 */
using UnityEngine;
using System;

public class GuideObjectFactory
{
    /// <summary>
    /// 根据步骤创建步骤实例
    /// </summary>
    /// <returns>The guide step.</returns>
    /// <param name="stepConfig">Step config.</param>
    public static GuideStep NewGuideStep(GuideStepConfig stepConfig, GuideData guideData)
    {
        Type stepType = Type.GetType(stepConfig.InstanceName);
        if (stepType == null)
        {
            Debug.LogError(string.Format("没找到步骤实例：guideId:{0}, guideName:{1}, stepId:{2}, step instanceName:{3}", guideData.GuideConfig.Id, guideData.GuideConfig.GuideName, stepConfig.Id, stepConfig.InstanceName));
        }
        // Activator.CreateInstance uses the type's public parameterless constructor, so every step
        // class needs one; Init then binds the new step to its own step config and to the guide's
        // config.
        GuideStep _guideStep = Activator.CreateInstance(stepType) as GuideStep;
        _guideStep.Init(stepConfig, guideData.GuideConfig);
        return _guideStep;
    }

    public static GuideTrigger NewGuideTrigger(string triggerName, GuideData guideData)
    {
        Type triggerType = Type.GetType(triggerName);
        if (triggerType == null)
        {
            Debug.LogError(string.Format("没找到触发实例：guideId:{0}, guideName:{1}, triggerName:{2}", guideData.GuideConfig.Id, guideData.GuideConfig.GuideName, triggerName));
        }
        GuideTrigger _guideTrigger = Activator.CreateInstance(triggerType) as GuideTrigger;
        _guideTrigger.Init(guideData.GuideConfig);
        return _guideTrigger;
    }
}
