/*
 * Revit selection filter that lets every element and every reference through during interactive
 * picking.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using 快速弹夹;

namespace 快速弹夹
{
    public class RebarSelecter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {

            return (true);

        }

        public bool AllowReference(Reference reference, XYZ position)
        {

            // The picked position is ignored, so any reference passes.
            return (true);

        }
    }
}
