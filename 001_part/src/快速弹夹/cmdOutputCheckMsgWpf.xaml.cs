/*
 * Window over the model-check records. The constructor fills datatable once from the check
 * database, and every other handler works on that table. The picture buttons decode a row's image
 * column for ShowImageWpf, and delete only marks rows in the grid. Apply removes the marked rows
 * from the database by id. Export writes, through Word automation, one filled-in copy of a Word
 * template for each row not marked deleted, while a progress window is updated row by row.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 快速弹夹
{
    public partial class cmdOutputCheckMsgWpf : Window
    {
        /// <summary>
        /// Starts as an empty table so that the grid can bind even when nothing is loaded; every
        /// handler reads and changes this one table.
        /// </summary>
        private DataTable datatable;
        private ModelCheckManager modelCheckManager;
        /// <summary>
        /// The Word application lives for one export, and WordDoc is reused for each copy.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application WordApp;
        private Microsoft.Office.Interop.Word.Document WordDoc;
        private Autodesk.Revit.DB.Document _doc;

        public cmdOutputCheckMsgWpf(Autodesk.Revit.DB.Document doc)
        {
            InitializeComponent();
            _doc = doc;
            modelCheckManager = new ModelCheckManager();
            datatable = new DataTable();

            // The grid shows every row of tCheckInfo in the model's check database. Without the
            // database, or when it cannot be read, the grid stays empty and a message says why.
            if (!modelCheckManager.HasDB(_doc))
            {
                MessageBox.Show("该文件没有检查数据库！");
            }
            else
            {
                try
                {
                    datatable = ModelCheckWpfHelper.FetchDB(modelCheckManager.GetDBFath(_doc), "select * from " + ModelCheckManager.CheckTableName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            dg_mydg.ItemsSource = datatable.DefaultView;
        }

        private void CmdOutputCheckMsgWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Dg_mydg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbers the row headers from 1, since GetIndex is 0-based.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void btn_Plan_Click(object sender, RoutedEventArgs e)
        {
            // The button sits in its own row, which is selected before its picture is read.
            dg_mydg.SelectedItem = ((FrameworkElement)sender).DataContext;
            showPNG("PNG_Plan");
        }

        private void btn_3d_Click(object sender, RoutedEventArgs e)
        {
            dg_mydg.SelectedItem = ((FrameworkElement)sender).DataContext;
            showPNG("PNG_3d");
        }

        /// <summary>Shows the selected row's screenshot from the given column, if the row has one.</summary>
        private void showPNG(string columnsName)
        {
            DataRowView row = dg_mydg.SelectedItem as DataRowView;
            // Nothing happens when no row is selected or the image cell is empty.
            if (row == null || row[columnsName] == DBNull.Value)
            {
                return;
            }

            // The cell holds image bytes. They become a Bitmap, and then an image the WPF window
            // can show.
            System.Drawing.Bitmap bitmap = modelCheckManager.GetImgByByte((byte[])row[columnsName]);
            ShowImageWpf showImageWpf = new ShowImageWpf(modelCheckManager.GetBitImageByBitmap(bitmap));
            showImageWpf.ShowDialog();
        }

        /// <summary>Exports each check message into its own numbered copy, beside it, of the Word template the user picks.</summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (datatable.Rows.Count == 0)
            {
                MessageBox.Show("没有可导出的检查信息");
                return;
            }

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "选择Word模板";
            openFileDialog.Filter = "Word文件|*.doc;*.docx";
            // Cancelling the file dialog returns before Word is started.
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            string strTemplate = openFileDialog.FileName;

            ProgressBarWPF progressBarWPF = new ProgressBarWPF();
            // The maximum counts every row, including rows marked deleted.
            progressBarWPF.progressBar.Maximum = datatable.Rows.Count;
            progressBarWPF.Show();
            try
            {
                WordApp = new Microsoft.Office.Interop.Word.Application();
                object missing = System.Type.Missing;
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DataRow dr = datatable.Rows[i];
                    // Rows deleted in the grid but not yet applied are left out.
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        // Reading the cells of a deleted row throws, so skipping it here also
                        // keeps the column loop below from failing.
                        continue;
                    }

                    // Example: a template rep.docx, a model Tower.rvt and id 7 give Tower_7.docx
                    // in the template's folder.
                    string strSavePath = Path.Combine(Path.GetDirectoryName(strTemplate), Path.GetFileNameWithoutExtension(_doc.PathName) + "_" + dr["id"] + Path.GetExtension(strTemplate));
                    // copyWordTemp reports false while the saved copy is still held open.
                    if (!ModelCheckManager.copyWordTemp(strTemplate, strSavePath))
                    {
                        // A copy that is held open stops the whole export, and the finally block
                        // still quits Word.
                        throw new Exception("文件被占用：" + strSavePath);
                    }

                    object oFileName = strSavePath;
                    WordDoc = WordApp.Documents.Open(ref oFileName, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing);
                    // Each text column fills its placeholder, which is the column name between
                    // exclamation marks. Image columns are skipped here and handled by replacePNG.
                    foreach (DataColumn dc in datatable.Columns)
                    {
                        if (dc.DataType != typeof(byte[]))
                        {
                            ModelCheckManager.replaceWordText(WordApp, "!" + dc.ColumnName + "!", dr[dc].ToString());
                        }
                    }
                    // Both screenshots pass through the same temporary files, which are
                    // overwritten for every row.
                    replacePNG(i, "!PNG_Plan!", ACTIVATE.getTempfoler() + "模型检查导出平面视图.png", "PNG_Plan");
                    replacePNG(i, "!PNG_3d!", ACTIVATE.getTempfoler() + "模型检查导出3D视图.png", "PNG_3d");
                    // Each copy is saved under its own path and closed before the next row opens.
                    WordDoc.SaveAs(strSavePath);
                    WordDoc.Close();

                    // Progress advances by row index, so skipped rows still count.
                    SetProgress(progressBarWPF, i + 1);
                }
                MessageBox.Show("导出完成：" + Path.GetDirectoryName(strTemplate));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Quit runs on both success and failure; the next export creates a new Word
                // application.
                if (WordApp != null)
                {
                    WordApp.Quit();
                }
                progressBarWPF.Close();
            }
        }

        /// <summary>Updates the progress window at Background priority, so it renders between rows.</summary>
        public static void SetProgress(ProgressBarWPF wpf, int nIndex)
        {
            wpf.Dispatcher.Invoke(() =>
            {
                wpf.progressBar.Value = nIndex;
                wpf.tb_progress.Text = nIndex + "/" + wpf.progressBar.Maximum;
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>Puts row i's screenshot from the column, written to fileName, in place of targetStr in the report.</summary>
        private void replacePNG(int i, string targetStr, string fileName, string columnsName)
        {
            // An empty image cell removes the placeholder text rather than leaving it in the
            // report.
            if (datatable.Rows[i][columnsName] == DBNull.Value)
            {
                ModelCheckManager.replaceWordText(WordApp, targetStr, "");
                return;
            }
            // The image is written to disk first, because AddPicture takes a file name.
            modelCheckManager.GetImgByByte((byte[])datatable.Rows[i][columnsName]).Save(fileName, System.Drawing.Imaging.ImageFormat.Png);

            object findText = targetStr;
            object missing = System.Reflection.Missing.Value;
            // Wrap 1 (wdFindContinue) searches the whole document whatever the selection.
            object wrap = 1;
            WordApp.Selection.Find.ClearFormatting();
            if (WordApp.Selection.Find.Execute(ref findText, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref wrap, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing))
            {
                // The found placeholder is selected; a picture added over a range replaces it.
                object range = WordApp.Selection.Range;
                WordApp.Selection.InlineShapes.AddPicture(fileName, ref missing, ref missing, ref range);
            }
        }

        private void btn_delete_Click(object sender, RoutedEventArgs e)
        {
            // Delete only marks the row and hides it from the grid; the database changes on apply.
            DataRowView row = dg_mydg.SelectedItem as DataRowView;
            if (row != null)
            {
                row.Delete();
            }
        }

        /// <summary>Deletes the rows deleted in the grid from the database, by id, and keeps the rest.</summary>
        private void btn_apply_Click(object sender, RoutedEventArgs e)
        {
            // Nothing deleted, nothing to write.
            if (datatable.GetChanges(DataRowState.Deleted) == null)
            {
                return;
            }
            try
            {
                // New = False opens the existing database file; the password comes from
                // Security.getDecryptData.
                string connectString = @"Data Source = " + modelCheckManager.GetDBFath(_doc) + "; Version = 3; New = False; Compress = True;Password=" + Security.getDecryptData("<encrypted-db-password>");
                using (SQLiteConnection Conn = new SQLiteConnection(connectString))
                {
                    Conn.Open();
                    // Each marked row is deleted by its own command as the loop reaches it. A
                    // failure part way keeps the earlier deletes in the database and leaves every
                    // row still marked, since AcceptChanges is then not reached.
                    foreach (DataRow dr in datatable.Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            continue;
                        }
                        SQLiteCommand Cmd = new SQLiteCommand("delete from " + ModelCheckManager.CheckTableName + " where id = @id", Conn);
                        // A deleted row's current values cannot be read, so the id is taken from
                        // its Original version.
                        Cmd.Parameters.AddWithValue("@id", dr["id", DataRowVersion.Original]);
                        Cmd.ExecuteNonQuery();
                    }
                }
                // AcceptChanges removes the marked rows from the table, so a second apply finds
                // nothing to delete.
                datatable.AcceptChanges();
                MessageBox.Show("应用成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
