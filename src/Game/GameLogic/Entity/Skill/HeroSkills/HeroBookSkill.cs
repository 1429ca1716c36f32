/*
 * Base hero skill that reads its BookData from the "data" parameter on both initialize and
 * resetElapsed, through an overridable reloadParam. checkComboSkill starts a combo using the book
 * data of another skill found by the book's tag.
 */
using System.Collections.Generic;
using UnityEngine;


public class HeroBookSkill : HeroBaseSkill
{
    public BookData bookData { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        reloadParam(parameters);
    }

    public override void stop()
    {
        bookData = null;
        base.stop();
    }


    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        reloadParam(parameters);
    }

    protected virtual void reloadParam(Dictionary<string, object> parameters)
    {
        bookData = parameters["data"] as BookData;
    }

    protected void checkComboSkill(int bookId)
    {
        var skill = unit.skillManager.getSkillByTag(ComboId.SkillTagByBookId(bookId));
        if(skill != null)
        {
            // The found skill is expected to be a HeroBookSkill; otherwise the cast gives null.
            this.startComboSkill((skill as HeroBookSkill).bookData, bookId);
        }
    }
}
