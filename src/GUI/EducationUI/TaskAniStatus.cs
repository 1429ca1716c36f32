/*
 * Four animation states for a task, with None as the zero default.
 */
namespace EducationUI
{
    public enum TaskAniStatus
    {
        None = 0,
        Show = 1,
        Hide = 2,
        Complete = 3,
    }
}
