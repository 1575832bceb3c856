using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Autodesk.Revit.DB;

namespace FeatureWpf
{
    /// <summary>
    /// 导出当前三维视图中构件的族信息（Id、类别、族、类型）
    /// </summary>
    public partial class FamilyExporter : Window
    {
        /// <summary>
        /// 一行族信息
        /// </summary>
        public class FamilyRow
        {
            public int Id { get; set; }
            public string CategoryName { get; set; }
            public string FamilyName { get; set; }
            public string TypeName { get; set; }
        }

        /// <summary>
        /// 窗口中列出的构件
        /// </summary>
        private List<FamilyRow> rows = new List<FamilyRow>();

        /// <summary>
        /// 读取当前视图中有类型的构件
        /// </summary>
        /// <param name="doc">文档，当前视图为三维视图</param>
        public FamilyExporter(Document doc)
        {
            InitializeComponent();

            // The collector is scoped to the active view, so only elements visible there are
            // listed. Element types are excluded.
            foreach (Element elem in new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType())
            {
                ElementType type = doc.GetElement(elem.GetTypeId()) as ElementType;
                // Elements with no category or no ElementType, such as some internal elements, are
                // left out of the list.
                if (elem.Category == null || type == null)
                {
                    continue;
                }
                rows.Add(new FamilyRow
                {
                    Id = elem.Id.IntegerValue,
                    CategoryName = elem.Category.Name,
                    FamilyName = type.FamilyName,
                    TypeName = type.Name
                });
            }

            dg_families.ItemsSource = rows;
            tb_count.Text = "构件数：" + rows.Count;
        }

        /// <summary>
        /// 导出为csv文件（带BOM的UTF-8，Excel可直接打开）
        /// </summary>
        private void btn_export_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "CSV文件|*.csv";
            dialog.FileName = "族信息.csv";
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Id,类别,族,类型");
            foreach (FamilyRow row in rows)
            {
                sb.AppendLine(string.Join(",", new[] { row.Id.ToString(), row.CategoryName, row.FamilyName, row.TypeName }.Select(ToCsvField)));
            }
            // Passing true writes a UTF-8 byte order mark at the start of the file.
            File.WriteAllText(dialog.FileName, sb.ToString(), new UTF8Encoding(true));

            MessageBox.Show("已导出" + rows.Count + "个构件的族信息：" + dialog.FileName);
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// csv字段：含逗号、引号或换行时加引号
        /// </summary>
        private static string ToCsvField(string text)
        {
            // A null value becomes an empty field.
            if (text == null)
            {
                return "";
            }
            // For example, the value a"b is written as "a""b". Inner quotes are doubled and the
            // whole field is wrapped in quotes.
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }
    }
}
