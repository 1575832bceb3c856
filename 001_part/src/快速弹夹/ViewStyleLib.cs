/*
 * Opens the view-style window and supplies the static routines that restyle a view when that
 * window applies a style. None of these routines starts a transaction, so the caller must have one
 * open; ViewStyleLibwpf.ApplyStyle wraps each call in one.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

using System.Windows.Interop;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class ViewStyleLib : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            ViewStyleLibwpf viewStyleWindow = new ViewStyleLibwpf();
            var handle = new WindowInteropHelper(viewStyleWindow);
            // Giving the window Revit's main window as its owner keeps it in front of Revit. Show
            // is modeless, so Execute returns while the window stays open, and later edits must go
            // through the window's external event.
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            viewStyleWindow.Show();
            return Result.Succeeded;
        }

        /// <summary>
        /// 白底正常
        /// </summary>
        public void SetViewStyle_WhiteModel(Document doc, View view)
        {
        }

        /// <summary>
        /// 白底写实
        /// </summary>
        public static void SetViewStyle_Realy(Document doc, View view)
        {
            view.DisplayStyle = DisplayStyle.Realistic;
            // 白底：只有三维视图有自己的背景
            Color white = new Color(255, 255, 255);
            // The gradient uses white for all three colours, so the background is plain white.
            // Non-3D views are skipped and keep their background.
            if (view is View3D) view.SetBackground(ViewDisplayBackground.CreateGradient(white, white, white));
        }


        /// <summary>
        /// 白底科普
        /// </summary>
        public static void SetViewStyle_Technology(Document doc, View view)
        {
            view.DisplayStyle = DisplayStyle.FlatColors;
            // 白底：只有三维视图有自己的背景
            Color white = new Color(255, 255, 255);
            if (view is View3D) view.SetBackground(ViewDisplayBackground.CreateGradient(white, white, white));
        }


        public static void SetViewStyle_Sketch(Document doc, View view)
        {
        }


        /// <summary>
        /// 重置视图，恢复为默认样板设置
        /// </summary>
        public static void SetViewStyle_reset(Document doc, View view)
        {
            // Only the display style is switched back to hidden line; a white background set
            // earlier on a 3D view is left as it is.
            view.DisplayStyle = DisplayStyle.HLR;
        }
    }

}
