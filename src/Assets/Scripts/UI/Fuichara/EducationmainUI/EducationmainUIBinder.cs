/*
 * BindAll registers no extensions, so calling it changes nothing.
 */
using FairyGUI;

namespace EducationmainUI
{
    public class EducationmainUIBinder
    {
        public static void BindAll()
        {
        }
    }
}
