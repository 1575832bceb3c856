using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FeatureWpf
{
    /// <summary>
    /// 链接所选的rvt文件，已经链接的则重新载入
    /// </summary>
    public partial class LinkRVTByFiles : Window
    {
        private UIApplication uiApp;

        /// <summary>
        /// 所选的rvt文件
        /// </summary>
        private List<string> files = new List<string>();

        public LinkRVTByFiles(UIApplication uiApp)
        {
            this.uiApp = uiApp;
            InitializeComponent();
        }

        private void btn_selectFiles_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Revit文件|*.rvt";
            dialog.Multiselect = true;
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            files = dialog.FileNames.ToList();
            lb_files.ItemsSource = files;
        }

        private void btn_link_Click(object sender, RoutedEventArgs e)
        {
            if (files.Count == 0)
            {
                MessageBox.Show("请先选择rvt文件");
                return;
            }

            MessageBox.Show(LinkFiles(uiApp.ActiveUIDocument.Document, files));
            this.Close();
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 链接文件：同名的链接已存在则从该文件重新载入（须在事务外），否则新建链接类型并按原点到原点放置实例
        /// </summary>
        /// <param name="doc">主体文档</param>
        /// <param name="rvtFiles">rvt文件的完整路径</param>
        /// <returns>每个文件的结果</returns>
        internal static string LinkFiles(Document doc, IList<string> rvtFiles)
        {
            StringBuilder sb = new StringBuilder();
            // Existing link types are collected once, before any new links are created.
            List<RevitLinkType> linkTypes = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkType)).Cast<RevitLinkType>().ToList();
            List<string> newFiles = new List<string>();

            foreach (string file in rvtFiles)
            {
                string fileName = Path.GetFileName(file);
                // Matching is by file name only, ignoring case. A same-named file from another
                // folder reloads the existing link from that new path.
                RevitLinkType linkType = linkTypes.FirstOrDefault(x => string.Equals(x.Name, fileName, StringComparison.OrdinalIgnoreCase));
                if (linkType == null)
                {
                    newFiles.Add(file);
                    continue;
                }

                // Reloads run first, with no transaction open. New links are created afterwards in
                // a single transaction.
                try
                {
                    LinkLoadResult result = linkType.LoadFrom(ModelPathUtils.ConvertUserVisiblePathToModelPath(file), new WorksetConfiguration());
                    sb.AppendLine($"{fileName}：重新载入 {result.LoadResult}");
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"{fileName}：重新载入失败 {ex.Message}");
                }
            }

            if (newFiles.Count > 0)
            {
                // One transaction covers all new links. A failure is recorded per file and the
                // transaction still commits for the rest.
                using (Transaction trans = new Transaction(doc, "链接RVT"))
                {
                    trans.Start();
                    foreach (string file in newFiles)
                    {
                        string fileName = Path.GetFileName(file);
                        try
                        {
                            // RevitLinkOptions(false) stores the link path as absolute, not
                            // relative.
                            LinkLoadResult result = RevitLinkType.Create(doc, ModelPathUtils.ConvertUserVisiblePathToModelPath(file), new RevitLinkOptions(false));
                            if (result.LoadResult == LinkLoadResultType.LinkLoaded)
                            {
                                // An instance is placed only when the link actually loaded.
                                RevitLinkInstance.Create(doc, result.ElementId);
                                sb.AppendLine($"{fileName}：已链接");
                            }
                            else
                            {
                                sb.AppendLine($"{fileName}：链接失败 {result.LoadResult}");
                            }
                        }
                        catch (Exception ex)
                        {
                            sb.AppendLine($"{fileName}：链接失败 {ex.Message}");
                        }
                    }
                    trans.Commit();
                }
            }

            return sb.ToString();
        }
    }
}
