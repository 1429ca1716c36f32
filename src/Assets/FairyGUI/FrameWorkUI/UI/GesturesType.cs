/*
 * Five gesture directions in GuideUI, numbered 0 to 4 in declaration order.
 */
namespace GuideUI
{
    public enum GesturesType
    {
        Left = 0,
        LeftOblique = 1,
        Right = 2,
        Top = 3,
        Down = 4,
    }
}
