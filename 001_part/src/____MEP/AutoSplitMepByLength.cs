using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Args = System.ValueTuple<bool, bool>;

namespace 快速弹夹MEP
{
    /// <summary>
    /// In manual mode, any model change made by this command must open and commit its own
    /// Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class AutoSplitMepByLength : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Failed;
        }
        /// <summary>
        /// The true/true defaults match cb_dir and cb_hasUnion, which the dialog checks by default.
        /// </summary>
        private void GetStart(Element element, double StandardL, double MinL, Document document, bool bIsStartToEnd = true, bool bIsHasUnion = true)
        {

        }


        /// <summary>
        /// 打断选中的MEPCurve并创建连接
        /// </summary>
        /// <param name="mepcurve"></param>
        /// <param name="FirstPoint"></param>
        /// <param name="document"></param>
        /// <param name="StandardL"></param>
        /// <param name="MinL"></param>
        /// <param name="isduct"></param>
        /// <param name="bIsStartToEnd"></param>
        /// <param name="bIsHasUnion"></param>
        private void SliceMEPCurveAndCreatUnionFitting(MEPCurve mepcurve, XYZ FirstPoint, Document document, double StandardL, double MinL, bool isduct, bool bIsStartToEnd = true, bool bIsHasUnion = true)
        {
        }

        private Connector GetConnector(Element elem, XYZ xyz)
        {
            return null;
        }
        private static List<string> ShowDialog()
        {
            return null;
        }

        /// <summary>
        /// This accepts every element and every reference, so picking is not narrowed to any
        /// category.
        /// </summary>
        private class MepElementFilter : ISelectionFilter
        {
            #region ISelectionFilter

            public bool AllowElement(Element elem)
            {
                return true;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
            #endregion
        }


    }
}
