using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Manual mode: placing instances and writing numbers both need a transaction opened by this
    /// class.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class PlaceInstanceAndNumbering : IExternalCommand
    {

        /// <summary>
        /// Holds the instances collected while the command runs, for the idling handler to number
        /// them.
        /// </summary>
        IList<FamilyInstance> FamilyInstanceS;

        /// <summary>
        /// Records whether the Idling subscription is active, so the handler can be detached and is
        /// not attached twice.
        /// </summary>
        bool startIdling;
        UIApplication uiApp;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }

        private void DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
        }

        private void Idling(object sender, IdlingEventArgs e)
        {
        }

        #region 静态方法
        /// <summary>
        /// 静态参数
        /// </summary>
        static string paramName = string.Empty;
        /// <summary>
        /// These values are static, so prefix, start number, suffix and step carry over to the next
        /// run in the same session.
        /// </summary>
        static string str_front = string.Empty;
        static double No = 0;
        static string str_back = string.Empty;
        /// <summary>
        /// The step added to the number for each instance; it starts at 1.
        /// </summary>
        static int NoCount = 1;
        /// <summary>
        /// 格式化-1
        /// </summary>
        /// <param name="aaa"></param>
        /// <returns></returns>
        private string Noformat(double aaa)
        {
            return null;
        }




        #endregion
        /// <summary>
        /// 静态事件构造区
        /// </summary>
        #region
        /// <summary>
        /// 外部接口放置载体点
        /// </summary>
        public static class ExecuteIdlingHandler
        {
            /// <summary>
            /// Takes the instances as a parameter because it is static and cannot read the
            /// command's instance fields.
            /// </summary>
            public static void Execute(UIApplication UIapp, IList<FamilyInstance> FamilyInstanceS)
            {
            }
        }
        #endregion
    }
    /// <summary>
    /// This selection filter lets every element and every reference through, so a pick is never
    /// restricted by category.
    /// </summary>
    class IsSeletion : ISelectionFilter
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
