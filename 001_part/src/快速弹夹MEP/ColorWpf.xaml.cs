using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

using Excep = Autodesk.Revit.Exceptions;

namespace 快速弹夹MEP
{
    /// <summary>
    /// ColorWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ColorWpf : Window
    {
        /// <summary>
        /// A modeless WPF window cannot call the Revit API directly; changes to the model have to
        /// be raised through this external event so they run on Revit's API thread.
        /// </summary>
        private ExternalEvent exevent;
        private IExternalEventHandler handler;
        /// <summary>
        /// Window handle that the mouse enter and leave handlers can use to pass focus between this
        /// dialog and the Revit main window.
        /// </summary>
        private IntPtr active;
        public ColorWpf()
        {
            InitializeComponent();
            handler = new EventHandler();
            exevent = ExternalEvent.Create(handler);
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            mySlider.Value = Trans;
        }
        #region
        /// <summary>
        /// Handler raised by the external event. Revit calls Execute on its own thread, where API
        /// calls are allowed.
        /// </summary>
        public class EventHandler : IExternalEventHandler
        {
            public void Execute(UIApplication app)
            {
                UIDocument uidoc = app.ActiveUIDocument;
                Document doc = uidoc.Document;
                try
                {
                    // 点选或框选构件
                    ICollection<ElementId> ids = IsPick
                        ? uidoc.Selection.PickObjects(ObjectType.Element, "请选择构件").Select(x => x.ElementId).ToList()
                        : uidoc.Selection.PickElementsByRectangle("请框选构件").Select(x => x.Id).ToList();
                    // 清除颜色时使用空的替换设置
                    OverrideGraphicSettings ogs = new OverrideGraphicSettings();
                    if (IsSetColor)
                    {
                        Color color = new Color(r, g, b);
                        FillPatternElement solidFill = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>()
                            .First(x => x.GetFillPattern().IsSolidFill);
                        ogs.SetProjectionLineColor(color);
                        ogs.SetSurfaceForegroundPatternId(solidFill.Id);
                        ogs.SetSurfaceForegroundPatternColor(color);
                        ogs.SetSurfaceTransparency(Trans);
                    }
                    using (Transaction t = new Transaction(doc, "颜色设置"))
                    {
                        t.Start();
                        foreach (ElementId id in ids)
                        {
                            doc.ActiveView.SetElementOverrides(id, ogs);
                        }
                        t.Commit();
                    }
                }
                catch (Excep.OperationCanceledException)
                {
                }
            }

            public string GetName()
            {
                // GetName supplies the label Revit uses for this handler in its transaction and
                // event records.
                return "颜色设置";
            }
        }

        #endregion
        /// <summary>
        /// 按钮组件
        /// </summary>
        #region
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            exevent.Dispose();
            exevent = null;
            handler = null;
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            Activate();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // 鼠标移出时激活Revit主窗口，便于直接选择
            快速弹夹.Win32Helper.SetActiveWindow(active);
        }
        /// <summary>
        /// 颜色设置项
        /// </summary>
        static byte r;
        static byte g, b;

        /// <summary>
        /// These option flags are static and so are shared by every ColorWpf instance; each starts
        /// true until a handler changes it.
        /// </summary>
        static bool IsSetColor = true;
        static bool IsPick = true;
        static bool IsCleanColor = true;
        static bool IsReac = true;
        private void SetColor_Checked(object sender, RoutedEventArgs e)
        {
            IsSetColor = true;
            IsCleanColor = false;
        }

        private void SetColor_Unchecked(object sender, RoutedEventArgs e)
        {
            IsSetColor = false;
            IsCleanColor = true;
        }

        private void Pick_Checked(object sender, RoutedEventArgs e)
        {
            IsPick = true;
            IsReac = false;
        }

        private void Pick_Unchecked(object sender, RoutedEventArgs e)
        {
            IsPick = false;
            IsReac = true;
        }

        /// <summary>
        /// The static counter keeps its value between openings of the dialog.
        /// </summary>
        static int Trans = 0;
        private void Color1_Click(object sender, RoutedEventArgs e)
        {
            if (IsSetColor)
            {
                System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
                if (colorDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                r = colorDialog.Color.R;
                g = colorDialog.Color.G;
                b = colorDialog.Color.B;
            }
            Trans = (int)mySlider.Value;
            exevent.Raise();
        }

        #endregion
    }
}
