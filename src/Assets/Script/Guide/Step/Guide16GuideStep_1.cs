/*
 * On Start, when EducationNode exists, stores true in user defaults under a key built from the
 * current chapter id, such as backFailChapterCountByIdSave3 for chapter 3.
 */
using FairyGUI;
using UnityEngine;
using EducationUI;

public class Guide16GuideStep1 : NPCDialogueStep
{
	public override void Start()
	{
		base.Start();
		EducationNode eduNode = EducationNode.Instance;
        if (eduNode != null)
		{
			int chapterId = eduNode.mainData.chapterDataRoot.chapterId;
            string key = string.Format("backFailChapterCountByIdSave{0}", chapterId);
            Common.SetBoolToUserDefaults(true, key);
		}
	}
}
