using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Microsoft.Win32;
using System.Windows.Controls;
using Application = Autodesk.Revit.ApplicationServices.Application;
using WinForms = System.Windows.Forms;

namespace 快速弹夹
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CheckSZ_IFC : IExternalCommand
    {
        /// <summary>
        /// Returns success with no work done, so the Revit undo history is unchanged.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;

        }

        /// <summary>
        /// Always returns null; callers must handle a null result.
        /// </summary>
        String getIFCAPPLICATION(String linetText)
        {
            
            return null;
        }
    }
}
