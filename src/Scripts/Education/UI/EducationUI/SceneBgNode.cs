/*
 * Scrolls a scene background endlessly by laying three loaders side by side and recycling them.
 * Awake collects the loaders into _bgs in left-to-right order and places them at -width, 0 and
 * width. moveBg shifts all of them, and once a gap opens at either edge it moves the loader from
 * the far end over to that side. reloadBg points all three at the same background image.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;

namespace EducationUI
{
    public class SceneBgNode : GComponent
    {
        /// <summary>
        /// Holds the loaders in their current left-to-right order; moveBg reorders the list as they
        /// wrap.
        /// </summary>
        private List<GLoader> _bgs;
        public GLoader sceneBg1;
        public GLoader sceneBg2;
        public GLoader sceneBg3;
        public const string URL = "ui://i5c3g3lsrtimtadj3t";

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            _bgs = new List<GLoader>();
            _bgs.Add(sceneBg1);
            _bgs.Add(sceneBg2);
            _bgs.Add(sceneBg3);

            // When isBang is set, each loader is made 200 taller and moved up 144.
            if (Global.Instance.isBang)
            {
                foreach (GLoader obj in _bgs)
                {
                    obj.height += 200;
                    obj.y -= 144;
                }
            }

            resetBg();
        }

        private void OnDestroy()
        {
        }

        public void reloadBg(int bgId)
        {
            string url = string.Format("ui://EducationBg{0}UI/SceneBg", bgId);
            sceneBg1.url = url;
            sceneBg2.url = url;
            sceneBg3.url = url;
        }

        public void resetBg()
        {
            // Places the loaders at -width, 0 and width; for example, width 750 gives -750, 0 and
            // 750.
            float x = -actualWidth;
            foreach (GLoader loader in _bgs)
            {
                loader.x = x;
                x += actualWidth;
            }
        }

        public void moveBg(float x)
        {
            foreach (GLoader loader in _bgs)
            {
                loader.x = loader.x + x;
            }

            GLoader leftLoader = _bgs[0];
            GLoader rightLoader = _bgs[_bgs.Count - 1];

            // Example with width 100 and loaders at -100, 0, 100. Moving by 110 gives 10, 110,
            // 210; the left edge is past 0, so the rightmost loader jumps to -90. Moving by -110
            // instead gives -210, -110, -10; the right loader is below 0, so the leftmost loader
            // jumps to 90.
            if (leftLoader.x > 0)
            {
                _bgs.RemoveAt(_bgs.Count - 1);
                _bgs.Insert(0, rightLoader);

                rightLoader.x = leftLoader.x - actualWidth;
            }
            else if (rightLoader.x + actualWidth < actualWidth)
            {
                _bgs.RemoveAt(0);
                _bgs.Add(leftLoader);

                leftLoader.x = rightLoader.x + actualWidth;
            }
        }

        public static SceneBgNode CreateInstance()
        {
            return (SceneBgNode)UIPackage.CreateObject("EducationUI", "SceneBgNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            sceneBg1 = (GLoader)GetChildAt(0);
            sceneBg2 = (GLoader)GetChildAt(1);
            sceneBg3 = (GLoader)GetChildAt(2);
        }
    }
}
