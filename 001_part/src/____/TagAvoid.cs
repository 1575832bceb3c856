using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;






namespace 快速弹夹
{
    // 标记规避碰撞 
    [Transaction(TransactionMode.Manual)]
    class TagAvoid : IExternalCommand
    {
        /// <summary>
        /// As an explicit interface implementation, Execute is reachable only through
        /// IExternalCommand, which is how Revit calls it.
        /// </summary>
        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Result.Succeeded;
        }
        private void RandomMove(Document doc, List<ElementId> ids, List<XYZ> _xyz, double _mudulus)
        {
        
        }

        //检查碰撞
        private int GetClashCount(IList<IndependentTag> tags, View view, double gap, ref List<ElementId> _ids)
        {
            // _ids is passed by ref, so the method can replace the caller's list and not only add
            // to it. Count starts at zero.
            int count = 0;

            return count;
        }
        //标记选择器
        class TagSelectionFilter : ISelectionFilter
        {

            public bool AllowElement(Element elem)
            {

                return true;
            }
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }
    }
}
