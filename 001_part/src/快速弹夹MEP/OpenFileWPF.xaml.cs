using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 快速弹夹;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

namespace 快速弹夹MEP
{
    /// <summary>
    /// OpenFileWPF.xaml 的交互逻辑
    /// </summary>
    public partial class OpenFileWPF : Window
    {
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        /// <summary>
        /// Kept so the Loaded handler can reach the active document after the constructor has
        /// returned.
        /// </summary>
        private ExternalCommandData _commandData;
        private List<Document> list_linkDocments;
        private IList<CADLinkType> list_linkCads;
        public OpenFileWPF(ExternalCommandData commandData)
        {
            InitializeComponent();
            _commandData = commandData;

            // The external event is created once per window, and every Revit call from the dialog
            // goes through it.
            _executeEventHandler = new ExecuteEventHandler("打开文件");
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }
        private void OpenFileWPF_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        //打开中心文件所在文件夹
        private void btn_centerPath_Click(object sender, RoutedEventArgs e)
        {
            Document doc = _commandData.Application.ActiveUIDocument.Document;
            openFolder(doc.IsWorkshared ? ModelPathUtils.ConvertModelPathToUserVisiblePath(doc.GetWorksharingCentralModelPath()) : "");
        }

        //打开本地文件所在文件夹
        private void btn_localPath_Click(object sender, RoutedEventArgs e)
        {
            openFolder(_commandData.Application.ActiveUIDocument.Document.PathName);
        }

        private void openFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("文件未保存或不是中心文件");
                return;
            }
            System.Diagnostics.Process.Start(Path.GetDirectoryName(path));
        }

        /// <summary>
        /// 双击打开链接模型（由外部事件打开；“无链接”不在列表中）
        /// </summary>
        private void lb_linkDoc_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int i = lb_linkDoc.SelectedIndex;
            if (list_linkDocments == null || i < 0 || i >= list_linkDocments.Count) return;
            string path = list_linkDocments[i].PathName;
            _executeEventHandler.ExecuteAction = app => app.OpenAndActivateDocument(path);
            _externalEvent.Raise();
        }

        /// <summary>
        /// 双击打开链接CAD的文件
        /// </summary>
        private void lb_linkCad_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int i = lb_linkCad.SelectedIndex;
            if (list_linkCads == null || i < 0 || i >= list_linkCads.Count) return;
            Document doc = _commandData.Application.ActiveUIDocument.Document;
            System.Diagnostics.Process.Start(ModelPathUtils.ConvertModelPathToUserVisiblePath(ExternalFileUtils.GetExternalFileReference(doc, list_linkCads[i].Id).GetAbsolutePath()));
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // The link-document list and the CAD list are filled in separate try blocks. If
                // the first one fails, the CAD list is still filled.
                getAllLinkDocs(_commandData.Application.ActiveUIDocument.Document);
                // Drops the last four characters of each title, for example "Plant.rvt" becomes
                // "Plant". A title shorter than four characters throws, and the empty catch then
                // skips the rest of this block.
                var titles = from x in list_linkDocments select x.Title.Substring(0, x.Title.Length - 4);

                foreach (var item in titles)
                {
                    this.lb_linkDoc.Items.Add(item);
                }
                // A placeholder entry is shown when there are no links, so the list is never
                // empty.
                if (this.lb_linkDoc.Items.Count < 1)
                {
                    this.lb_linkDoc.Items.Add("无链接");
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // The lookup runs in its own try block, so a failure here leaves the link-document
                // list as it is.
                getAllCADlink(_commandData.Application.ActiveUIDocument.Document);
                var cadNames = from x in list_linkCads select x.Name;

                foreach (var item in cadNames)
                {
                    this.lb_linkCad.Items.Add(item);
                }
                if (this.lb_linkCad.Items.Count < 1)
                {
                    // This is the same placeholder used for the link-document list.
                    this.lb_linkCad.Items.Add("无链接");
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 获取所有已载入的链接文档
        /// </summary>
        private void getAllLinkDocs(Document doc)
        {
            list_linkDocments = new List<Document>();
            foreach (RevitLinkInstance item in new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)))
            {
                // An unloaded link has no document; one model linked twice is listed once.
                var linkDoc = item.GetLinkDocument();
                if (linkDoc != null && !list_linkDocments.Contains(linkDoc))
                {
                    list_linkDocments.Add(linkDoc);
                }
            }
        }

        /// <summary>
        /// 获取所有链接CAD（导入的CAD没有外部文件，不列出）
        /// </summary>
        private void getAllCADlink(Document doc)
        {
            list_linkCads = new FilteredElementCollector(doc).OfClass(typeof(CADLinkType)).Cast<CADLinkType>().Where(x => x.IsExternalFileReference()).ToList();
        }
    }
}
