/*
 * Scrolls the ground with three tiles showing the same image side by side, wrapping one tile to
 * the other end when the row drifts past the edge. _bgs is kept in left-to-right order, and
 * reloadBg gives all three tiles the same texture.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class GroundNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsrtimtadj42";

        private List<GObject> _bgs;

        public GLoader ground1;
        public GLoader ground2;
        public GLoader ground3;
        public GGraph colorBg;

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            ground1 = (GLoader)GetChildAt(0);
            ground2 = (GLoader)GetChildAt(1);
            ground3 = (GLoader)GetChildAt(2);
            colorBg = (GGraph)GetChildAt(3);
        }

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
            _bgs = new List<GObject>();
            _bgs.Add(ground1);
            _bgs.Add(ground2);
            _bgs.Add(ground3);

            resetBg();
        }

        public void reloadBg(int bgId)
        {
            var url = string.Format("ui://EducationBg{0}UI/GroundBg",bgId);
            this.ground1.url = url;
            this.ground2.url = url;
            this.ground3.url = url;
        }

        private void OnDestroy()
        {
        }


        #endregion

        public void resetBg()
        {
            // Lays the tiles at -width, 0 and +width; a width of 1000 gives -1000, 0 and 1000.
            var x = -this.actualWidth;
            foreach (var child in _bgs)
            {
                child.x = x;
                x += this.actualWidth;
            }
        }

        public void moveBg(float x)
        {
            foreach (var child in _bgs)
            {
                child.x += x;
            }

            var first = _bgs[0];
            var last = _bgs[_bgs.Count - 1];
            // With width 1000 and tiles at 10, 1010 and 2010, first.x is above 0, so the last tile
            // moves to -990 and becomes first. Moving left, the else test reduces to last.x < 0:
            // with tiles at -2001, -1001 and -1, the first tile moves to 999 and becomes last. One
            // tile wraps per call.
            if (first.x > 0)
            {
                _bgs.RemoveAt(_bgs.Count - 1);
                _bgs.Insert(0, last);
                last.x = first.x - this.actualWidth;
            }
            else if (last.x + this.actualWidth < this.actualWidth)
            {
                _bgs.RemoveAt(0);
                _bgs.Add(first);
                first.x = last.x + this.actualWidth;
            }
        }
        public static GroundNode CreateInstance()
        {
            return (GroundNode) UIPackage.CreateObject("EducationUI", "GroundNode");
        }
    }
}
