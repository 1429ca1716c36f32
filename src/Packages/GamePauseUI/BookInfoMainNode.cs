/*
 * Outermost layer of the book info popup. ConstructFromXML binds child 0 as the
 * BookInfoAdapterNode, through which the BookInfoNode content is reached.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class BookInfoMainNode : GComponent
    {
        public BookInfoAdapterNode adapterNode;

        public const string URL = "ui://2e3p4kvegntxc";

        /// <summary>
        /// The returned instance already has all nested fields bound, because construction runs
        /// inside CreateObject.
        /// </summary>
        public static BookInfoMainNode CreateInstance()
        {
            return (BookInfoMainNode)UIPackage.CreateObject("GamePauseUI", "BookInfoMainNode");
        }

        public BookInfoMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (BookInfoAdapterNode)GetChildAt(0);
        }
    }
}
