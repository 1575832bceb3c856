using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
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
            uiApp = commandData.Application;
            UIDocument uidoc = uiApp.ActiveUIDocument;
            PlaceInstanceAndNumber w = new PlaceInstanceAndNumber(uidoc.Document);
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            if (w.ShowDialog() != true)
            {
                return Result.Cancelled;
            }
            paramName = w.TarParam.Text;
            str_front = w.front.Text;
            double.TryParse(w.No.Text, out No);
            str_back = w.back.Text;
            NoCount = w.NoCount;
            isSameNo = w.SameNo.IsChecked == true;
            try
            {
                if (w.PlaceAndNo)
                {
                    // 放置时收集新实例，空闲时编号
                    FamilyInstanceS = new List<FamilyInstance>();
                    uiApp.Application.DocumentChanged += DocumentChanged;
                    try
                    {
                        uidoc.PromptForFamilyInstancePlacement(w.familySymbol);
                    }
                    finally
                    {
                        uiApp.Application.DocumentChanged -= DocumentChanged;
                    }
                }
                else if (w.OnlyNo && w.rect.IsChecked == true)
                {
                    IList<Element> picked = uidoc.Selection.PickElementsByRectangle(new IsSeletion(), "请框选要编号的构件");
                    ExecuteIdlingHandler.Execute(uiApp, picked.OfType<FamilyInstance>().ToList());
                }
                else if (w.OnlyNo)
                {
                    // 依次点选，每选一个编一个号，Esc结束
                    while (true)
                    {
                        Reference reference = uidoc.Selection.PickObject(ObjectType.Element, new IsSeletion(), "请依次选择要编号的构件，Esc结束");
                        if (uidoc.Document.GetElement(reference) is FamilyInstance instance)
                        {
                            ExecuteIdlingHandler.Execute(uiApp, new List<FamilyInstance> { instance });
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            return Result.Succeeded;
        }

        private void DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            Document doc = e.GetDocument();
            foreach (ElementId id in e.GetAddedElementIds())
            {
                if (doc.GetElement(id) is FamilyInstance instance)
                {
                    FamilyInstanceS.Add(instance);
                }
            }
            if (!startIdling)
            {
                uiApp.Idling += Idling;
                startIdling = true;
            }
        }

        private void Idling(object sender, IdlingEventArgs e)
        {
            uiApp.Idling -= Idling;
            startIdling = false;
            ExecuteIdlingHandler.Execute(uiApp, FamilyInstanceS);
            FamilyInstanceS.Clear();
        }

        #region 静态方法
        /// <summary>
        /// 静态参数
        /// </summary>
        static string paramName = string.Empty;
        /// <summary>
        /// These values are static, so prefix, start number, suffix and digits carry over to the next
        /// run in the same session.
        /// </summary>
        static string str_front = string.Empty;
        static double No = 0;
        static string str_back = string.Empty;
        /// <summary>
        /// The number of digits the number is padded to with zeros; it starts at 1.
        /// </summary>
        static int NoCount = 1;
        /// <summary>
        /// When set, every instance gets the same number (the window's SameNo).
        /// </summary>
        static bool isSameNo = false;
        /// <summary>
        /// 格式化-1
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static string Noformat(double number)
        {
            return number.ToString(new string('0', NoCount));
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
                using (Transaction t = new Transaction(UIapp.ActiveUIDocument.Document, "编号"))
                {
                    t.Start();
                    foreach (FamilyInstance instance in FamilyInstanceS)
                    {
                        Parameter parameter = instance.LookupParameter(paramName);
                        if (parameter == null)
                        {
                            continue;
                        }
                        parameter.Set(str_front + Noformat(No) + str_back);
                        if (!isSameNo)
                        {
                            No++;
                        }
                    }
                    t.Commit();
                }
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
