/*
 * Lists elements from entries of the form "id&size&systems", highlights them in the active view
 * and exports them to text files. The constructor stores the entry list and shows its count.
 * Window_Loaded sorts the list and splits each entry into a ControlHightSource row bound to
 * Unmeet. ShowElementButton_Click works from those rows, and Export_Click works from the stored
 * list. The file also holds two further windows with empty handlers and the row class used by the
 * list.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Interaction logic for ControlHight.xaml
    /// </summary>
    public partial class ControlHight : System.Windows.Window
    {
        private Autodesk.Revit.UI.UIDocument _uidoc;
        /// <summary>
        /// Entries are split on '&amp;'; Window_Loaded sorts this list in place, and since it is
        /// the caller's list object, the caller sees the new order too.
        /// </summary>
        private List<string> FinalDataSet2;
        /// <summary>
        /// Counts the rows handled by ShowElementButton_Click and is never reset; a value below 1
        /// means the list had no rows.
        /// </summary>
        private double IdCount;
        public ControlHight(List<string> FinalDataSet, List<ElementId> IDlist, Autodesk.Revit.UI.UIDocument uidoc, string jinggao2, string jinggaoMini)
        {
            InitializeComponent();
            jinggaoMin.Text = jinggaoMini;
            jinggao.Text = jinggao2;
            _uidoc = uidoc;
            FinalDataSet2 = FinalDataSet;
            No.Text = FinalDataSet.Count.ToString();



        }
        private void ShowElementButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            /// 添加选择元素逻辑
            //找到所有需要标记的内容
            List<ElementId> IdNeedToShow = new List<ElementId>();
            // Each row Id must parse as an int, otherwise int.Parse throws before any view change
            // is made.
            foreach (ControlHightSource item in Unmeet.ItemsSource)
            {
                string itemId = item.Id;

                int intId = int.Parse(itemId);
                ElementId IntElementId = new ElementId(intId);

                IdNeedToShow.Add(IntElementId);

                IdCount++;
            }

            //获取当前视图
            View actvView = _uidoc.ActiveGraphicalView;

            // 更改基本底色
            OverrideGraphicSettings selectedSetting = new OverrideGraphicSettings();
            // The overrides give opaque surfaces and red projection lines of weight 6, applied to
            // each listed element in the active graphical view.
            selectedSetting.SetSurfaceTransparency(0);
            selectedSetting.SetProjectionLineColor(new Color(250, 10, 5));
            selectedSetting.SetProjectionLineWeight(6);
            if (null == actvView.GetCategoryHidden(new ElementId(BuiltInCategory.OST_VolumeOfInterest)))
            {
                // 设置空间的投影轮廓
                // 不可见
                selectedSetting.SetSurfaceTransparency(100);
            }
            //未通过对象，设置元素透明度高亮显示 

            using (Transaction t = new Transaction(_uidoc.Document, "显示选中"))
            {
                t.Start();
                // Elements are unhidden first so their overrides can be seen; both changes share
                // one transaction.
                actvView.UnhideElements(IdNeedToShow);
                foreach (ElementId elementId in IdNeedToShow)
                {
                    if (elementId == null)
                    {
                        continue;
                    }
                    else
                        actvView.SetElementOverrides(elementId, selectedSetting);
                }
                t.Commit();
            }
            // The message appears only when the list had no rows.
            if (IdCount<1)
            {
                System.Windows.MessageBox.Show("当前楼层下的元素附近没有检测到金属附件");
            }


            Close();
        }

        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();


        }

        private void Unmeet_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {


        }

        private void Export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Files go into a fixed folder on the desktop, which is created on the first export.
            string timePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "快速弹夹高程检测输出文件");
            if (!Directory.Exists(timePath))
            {
                // 如果文件夹不存在，创建文件夹
                Directory.CreateDirectory(timePath);
            }

            if (FinalDataSet2 != null)
            {
                // The threshold text is parsed once and used in both the file name and the header
                // line.
                double jinggaoMini = Convert.ToDouble(jinggaoMin.Text);
                foreach (string item in FinalDataSet2)
                {
                    string[] info = item.Split('&');
                    // One file per entry, named from its id, the threshold and a timestamp to the
                    // second; entry "12&a,b&x" writes the header, then "a" and "b" on their own
                    // lines. Two entries with the same id in the same second get the same name,
                    // and the later file overwrites the earlier one.
                    StreamWriter sw = new StreamWriter(timePath + "\\" +info[0]+"-("+$"标高大于{jinggaoMini}m建议再次审查"+")-HighCheckdate_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
                    sw.WriteLine("标高类型为 底" + "  " + "（达到该距离需描述）" + $"   底大于{jinggaoMini}m建议再次审查");
                    foreach (string d in info[1].Split(','))
                    {
                        sw.WriteLine(d);
                    }
                    sw.Close();
                }
            }

            System.Windows.MessageBox.Show("输出文件已保存在桌面，文件名 快速弹夹高程检测文件 ");
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // This is the default string sort on the whole entry, so ids order as text: "12&…"
            // comes before "3&…".
            FinalDataSet2.Sort();

            List<ControlHightSource> finalSource = new List<ControlHightSource>();
            foreach (string item in FinalDataSet2)
            {
                // Each entry needs at least three '&' parts or the indexing throws; the second
                // part becomes Size and the third Systems.
                string[] info = item.Split('&');
                ControlHightSource controlHightSource = new ControlHightSource()
                {
                    Id = info[0],
                    Size = info[1],
                    Systems = info[2],
                };

                finalSource.Add(controlHightSource);
            }

            Unmeet.ItemsSource = finalSource;
        }
    }
    /// <summary>
    /// Interaction logic for ControlHight2Plus.xaml
    /// </summary>
    public partial class ControlHight2Plus : System.Windows.Window
    {
        /// <summary>
        /// A window built from its XAML; its click and key handlers are empty.
        /// </summary>
        public ControlHight2Plus(List<string> levellist, string LinkDocList, List<string> LDLevelList)
        {
            InitializeComponent();
        }

        private void StartAnaly_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void customerInputH_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
    }

    /// <summary>
    /// Interaction logic for ControlHight22Plus.xaml
    /// </summary>
    public partial class ControlHight22Plus : System.Windows.Window
    {
        public ControlHight22Plus()
        {
            InitializeComponent();
        }

        private void StartAnaly_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }


    /// <summary>
    /// One row of the Unmeet list, filled from the three '&amp;' parts of an entry.
    /// </summary>
    class ControlHightSource
    {
        public string Id { get; set; }
        public string Size { get; set; }
        public string Systems { get; set; }
    }

}
