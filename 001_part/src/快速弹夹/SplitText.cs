/*
 * Holds a command, TabManager, whose Execute returns Succeeded without doing anything else. It
 * also holds CheckBoxData, a plain pair of a checked flag and a display name for a check-box list.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;

using Autodesk.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB.ExtensibleStorage;
using MessageBox = System.Windows.MessageBox;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace 快速弹夹
{   
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class TabManager : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Result.Succeeded;
        }

    }
    /// <summary>
    /// This has no change notification, so WPF bindings miss values that code sets after binding.
    /// </summary>
    public class CheckBoxData
    {
        /// <summary>
        /// The flag comes first and the name second; swapping them will not compile, because the
        /// types differ.
        /// </summary>
        public CheckBoxData(bool isCheck,string name)
        {
            IsSelected = isCheck;
            CheckName = name;
        }
        
        public bool IsSelected { get; set; }
        public string CheckName { get; set; }

    }
}
