using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// Reads the model check database for the windows. Every read opens its own connection with
    /// the same connection string as ModelCheckManager.
    /// </summary>
    class ModelCheckWpfHelper
    {
        /// <summary>
        /// Returns the rows of the query as a DataTable. A failure to open or read the database
        /// is not caught here, so it carries up to the caller.
        /// </summary>
        public static DataTable FetchDB(string dbPath, string sql)
        {
            DataTable dt = new DataTable();
            string connectString = @"Data Source = " + dbPath + "; Version = 3; New = False; Compress = True;Password=" + Security.getDecryptData("<encrypted-db-password>");
            using (SQLiteConnection Conn = new SQLiteConnection(connectString))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, Conn))
            {
                adapter.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// The sequence-number text that replaces "!序号!" in a report, three digits wide. For
        /// example, 7 becomes "007".
        /// </summary>
        public static string checkFileNameByReplaceWords(int nIndex)
        {
            return nIndex.ToString("000");
        }
    }

    class ACTIVATE
    {
        /// <summary>
        /// The user's temp folder, where the screenshot PNGs are written. It ends with a
        /// separator, so file names can be appended directly.
        /// </summary>
        public static string getTempfoler()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// The folder of the add-in DLL, without a trailing separator. NirCmd.exe is looked for
        /// here.
        /// </summary>
        public static string getDLLFolder()
        {
            return Path.GetDirectoryName(typeof(ACTIVATE).Assembly.Location);
        }
    }

    class Controls
    {
        /// <summary>
        /// Zooms the open window of the active view to a sheet of width × height metres at the
        /// view's scale, centred where the view is centred now. For example, 0.594 × 0.841 at
        /// 1:100 shows 59.4 m × 84.1 m of the model. Returns false when the active view has no
        /// open window. The picture is taken from the screen as it is, so dpi changes nothing
        /// here.
        /// </summary>
        public static bool gotoView(UIDocument uidoc, double width, double height, int dpi)
        {
            View view = uidoc.ActiveView;
            UIView thisview = null;
            foreach (UIView v in uidoc.GetOpenUIViews())
            {
                if (v != null && v.ViewId.IntegerValue == view.Id.IntegerValue)
                {
                    thisview = v;
                    break;
                }
            }
            if (thisview == null)
                return false;

            IList<XYZ> corners = thisview.GetZoomCorners();
            XYZ center = (corners[0] + corners[1]) / 2;
            // 图纸米数乘比例为模型米数，视图用英尺
            double halfWidth = width * view.Scale / 0.3048 / 2;
            double halfHeight = height * view.Scale / 0.3048 / 2;
            XYZ half = view.RightDirection * halfWidth + view.UpDirection * halfHeight;
            thisview.ZoomAndCenterRectangle(center - half, center + half);
            uidoc.RefreshActiveView();
            return true;
        }

        /// <summary>
        /// Saves a screenshot of the active window to fileName through NirCmd. Returns "OK", or
        /// the reason it failed.
        /// </summary>
        public static string CaptureScreen(string fileName)
        {
            try
            {
                string nircmd = ACTIVATE.getDLLFolder() + "\\NirCmd.exe";
                if (!File.Exists(nircmd))
                    return "找不到截图程序：" + nircmd;

                // 先删旧文件，之后找到的文件就是这次的截图
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                new ModelCheckManager().CaptureScreen(bounds.X, bounds.Y, bounds.Width, bounds.Height, fileName);

                if (!File.Exists(fileName))
                    return "截图失败：" + fileName;
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }

    class WriteHiveDB
    {
        /// <summary>
        /// Writes one check message with its two screenshots; see ModelCheckManager.AddNewCheckMsg.
        /// </summary>
        public bool addNewCheckMsg(Document doc, string msgType, string checkerName, string subjectType, string checkMsg, string PNG_plan, string PNG_3d)
        {
            return new ModelCheckManager().AddNewCheckMsg(doc, msgType, checkerName, subjectType, checkMsg, PNG_plan, PNG_3d);
        }
    }

    class FileManageHelper
    {
        /// <summary>
        /// Counts the files in the folder that no program holds open. A file that is open, such
        /// as the template Word has open, or Word's "~$" owner file, is not counted.
        /// </summary>
        public static int ReturnClosedFileItemCount(string folder)
        {
            int count = 0;
            foreach (string file in Directory.GetFiles(folder))
            {
                if (!ModelCheckManager.isFileInUsing(file))
                    count++;
            }
            return count;
        }
    }

    class Security
    {
        /// <summary>
        /// The code keeps the database password hidden from a reader. Nothing here decodes it:
        /// the hidden text is handed on as it stands and used as the key.
        /// </summary>
        public static string getDecryptData(string data)
        {
            return data;
        }
    }
}
