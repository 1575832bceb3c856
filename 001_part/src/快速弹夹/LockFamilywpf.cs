/*
 * A WPF dialog for choosing items to lock or unlock. A combo box picks one of five fixed name
 * lists; the chosen list is copied into typeS and bound to a list box of check boxes, and the
 * buttons and check-box events keep IsCheck and the selected-count label in step. On OK the dialog
 * checks the encrypt/decrypt choice and the password, copies every checked name together with the
 * combo box text into the static familyDataS, sets Start and closes. Results are left in
 * familyDataS, Start and Isjiami. The stored document is read only in cb_viewOnly_Unchecked.
 */
namespace 快速弹夹
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Form = System.Windows.Forms.MessageBox;

    /// <summary>
    /// LockFamilywpf.xaml 的交互逻辑
    /// </summary>
    public partial class LockFamilywpf : Window
    {
        /// <summary>
        /// 建筑族
        /// </summary>
        private List<string> Architecture = new List<string>()
        {
            "墙体(结构墙)",
            "楼梯",
            "坡道",
            "门窗",
            "扶手",
            "结构柱（排水沟）",
            "阳台",
        };

        /// <summary>
        /// 结构族
        /// </summary>
        private List<string> Structural = new List<string>()
        {
           "墙体(结构墙)",
            "结构楼层", 
            "结构框架",
            "结构柱", 
            "结构基础",
            "门窗" ,  
        };

        /// <summary>
        /// 风管族
        /// </summary>
        private List<string> Duct = new List<string>()
        {
            "墙体(结构墙)",
            "角度/1000 直径/700",
            "角度/1000 直径/800",
            "角度/1000 直径/900",
            "角度/1000 直径/1000",
            "角度/1000 直径/1100",
            "角度/1000 直径/1200",
            "角度/1000 直径/1300",
        }; 

        /// <summary>
        /// 管道族
        /// </summary>
        private List<string> Pipe = new List<string>()
        {
            "角度/1000 直径/200"
        }; 

        /// <summary>
        /// 桥架族
        /// </summary>
        private List<string> CableTray = new List<string>()
        {
            "墙体(结构墙)",
            "桥架切口/长/5000 宽/400",
            "桥架切口/长/1000 宽/400"
        };

        /// <summary>
        /// 选中的族类型集合
        /// </summary>
        public static List<FamilyData> familyDataS = new List<FamilyData>();

        /// <summary>
        /// 全部族类型集合
        /// </summary>
        public static List<FamilyData> familyDataS_All = new List<FamilyData>();

        /// <summary>
        /// 创建的族类型数据
        /// </summary>
        private static List<SelectData> typeS = new List<SelectData>();

        /// <summary>
        /// 创建数据类型
        /// </summary>
        private Document doc;

        /// <summary>
        /// 创建数据类型
        /// </summary>
        private View view;

        /// <summary>
        /// 判断是否加密
        /// </summary>
        public bool Isjiami = false;

        /// <summary>
        /// 判断是否执行
        /// </summary>
        public bool Start = false;

        /// <summary>
        /// 保存数据类型
        /// </summary>
        public class FamilyData
        {
            /// <summary>
            /// 默认的构造函数，包括判断是否选中、名称、类型
            /// </summary>
            /// <param name="isCheck">判断是否有选中项</param>
            /// <param name="name">名称</param>
            /// <param name="type">类型</param>
            public FamilyData(bool isCheck, string name, string type)
            {
                // In this window CheckName receives the item text and Type receives the combo box
                // text.
                this.IsSelected = isCheck;
                this.CheckName = name;
                this.Type = type;
            }

            /// <summary>
            /// 创建的判断是否有选中项属性
            /// </summary>
            public bool IsSelected { get; set; }

            /// <summary>
            /// 创建名称属性
            /// </summary>
            public string CheckName { get; set; }

            /// <summary>
            /// 创建类型属性
            /// </summary>
            public string Type { get; set; }
        }

        /// <summary>
        /// 保存族类型选择数据
        /// </summary>
        public class SelectData
        {
            /// <summary>
            /// 默认的构造函数，包括判断是否选中、类型
            /// </summary>
            /// <param name="isCheck">判断是否有选中项</param>
            /// <param name="type">类型</param>
            public SelectData(bool isCheck, string type)
            {
                // IsCheck is the state that the list box check boxes show and edit; it raises no
                // change notification, so code that changes it calls reflashData.
                this.IsCheck = isCheck;
                this.Type = type;
            }

            /// <summary>
            /// 创建的判断是否有选中项属性
            /// </summary>
            public bool IsCheck { get; set; }

            /// <summary>
            /// 创建名称属性
            /// </summary>
            public string Type { get; set; }
        }

        /// <summary>
        /// 锁定族界面
        /// </summary>
        /// <param name="m_doc">文档</param>
        /// <param name="m_view">视图</param>
        public LockFamilywpf(Autodesk.Revit.DB.Document m_doc, Autodesk.Revit.DB.View m_view)
        {
            this.doc = m_doc;
            this.view = m_view;
            // doc and view are stored before InitializeComponent, so handlers fired while the XAML
            // loads can already read them.
            InitializeComponent();

            // Main sets the combo box to index 0; when that changes the selection,
            // Cbb_type_SelectionChanged fills typeS with the Architecture list and binds it.
            Main();
        }

        /// <summary>
        /// 初始化构件类型列表
        /// </summary>
        private void Main()
        {
            this.cbb_type.SelectedIndex = 0;
        }

        /// <summary>
        /// 获取族类别
        /// </summary>
        /// <param name="fa">构件族</param>
        /// <returns>族类别</returns>
        private string GetFamilyCategory(Family fa)
        {
            if (fa != null)
            {
                // The raw category id is compared with built-in category values: structural
                // framing, framing system, columns, foundation and stairs are accepted.
                int categoryId = fa.FamilyCategory.Id.IntegerValue;
                if (categoryId == (int)BuiltInCategory.OST_StructuralFraming ||
                            categoryId == (int)BuiltInCategory.OST_StructuralFramingSystem ||
                            categoryId == (int)BuiltInCategory.OST_StructuralColumns ||
                            categoryId == (int)BuiltInCategory.OST_StructuralFoundation ||
                            categoryId == (int)BuiltInCategory.OST_Stairs)
                {
                    return fa.FamilyCategory.Name;
                }
                else
                {
                    // Any other category shows a message and returns the string "false", not a
                    // boolean; a null family returns "1", so callers must compare against these
                    // strings.
                    System.Windows.Forms.MessageBox.Show($"{fa.FamilyCategory.Name}非结构类型");
                    return "false";
                }
            }
            else
            {
                return "1";
            }
        }

        /// <summary>
        /// 确定后开始执行的函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // 加密界面
            Isjiami = this.jiami.IsChecked == true;

            // Isjiami is already set and familyDataS is emptied here before any check, so a
            // rejected click still leaves an empty result list.
            if (familyDataS.Count() != 0)
                familyDataS.Clear();

            // At least one of jiami and jiemi must be checked; if neither is, the method returns
            // without touching Start.
            if (this.jiami.IsChecked != true && this.jiemi.IsChecked != true)
            {
                System.Windows.Forms.MessageBox.Show("加密解锁类型选择不正确");
                return;
            }

            // 加锁
            if (Isjiami && string.IsNullOrEmpty(password.Text))
            {
                // Only encryption requires a password; decryption proceeds with an empty password
                // box.
                Form.Show("加密未输入密码");
                // Start is reset only on this path.
                Start = false;
                return;
            }

            foreach (SelectData data in typeS)
            {
                if (data.IsCheck)
                {
                    // Each checked item becomes one entry: with the combo box on index 1 and 结构柱
                    // checked, the entry is (true, "结构柱", the combo box text).
                    familyDataS.Add(new LockFamilywpf.FamilyData(true, data.Type, this.cbb_type.Text));
                }
            }

            // for closing
            Start = true;

            // Success is reported even when no item was checked, in which case familyDataS stays
            // empty.
            System.Windows.Forms.MessageBox.Show("操作成功");

            // Closing is how the dialog returns; the results stay in the static list and the
            // public fields.
            this.Close();
        }

        /// <summary>
        /// 切换加密按键时执行的函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void jiami_Checked(object sender, RoutedEventArgs e)
        {
            // The logo option and the password box are usable only while encryption is chosen.
            HasLogo.IsEnabled = true;
            password.IsEnabled = true;
        }

        /// <summary>
        /// 取消加密按键时执行的函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void jiami_Unchecked(object sender, RoutedEventArgs e)
        {
            // Disabling does not clear the password text, and HasLogo keeps its checked state.
            HasLogo.IsEnabled = false;
            password.IsEnabled = false;
        }

        /// <summary>
        /// 设置加密标识
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void HasLogo_Checked(object sender, RoutedEventArgs e)
        {
            // The logo input is enabled separately from jiami, so it can stay enabled after
            // HasLogo itself is disabled.
            logo.IsEnabled = true;
        }

        /// <summary>
        /// 不设置加密标识
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void HasLogo_Unchecked(object sender, RoutedEventArgs e)
        {
            logo.IsEnabled = false;
        }

        /// <summary>
        /// 切换族分类时执行函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void Cbb_type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0, and any index without a case, falls back to the Architecture list.
            List<string> names = Architecture;
            switch (this.cbb_type.SelectedIndex)
            {
                case 1:
                    names = Structural;
                    break;
                case 2:
                    names = Duct;
                    break;
                case 3:
                    names = Pipe;
                    break;
                case 4:
                    names = CableTray;
                    break;
            }

            // typeS is static and rebuilt on each switch, so all ticks are lost when the category
            // changes.
            typeS.Clear();
            foreach (string item in names)
            {
                // Items start unchecked, and the source lists themselves are not modified.
                typeS.Add(new SelectData(false, item));
            }

            reflashData();
        }

        /// <summary>
        /// 选择族进行加密时执行函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The check box's DataContext is the SelectData it is bound to; a null DataContext
            // skips only the update, and the count is still refreshed.
            SelectData data = (sender as CheckBox).DataContext as SelectData;
            if (data != null)
            {
                data.IsCheck = true;
            }

            this.tips1.Text = "已选择：" + CheckedCount();
        }

        /// <summary>
        /// 取消选择族时的执行函数
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mirrors CheckBox_Checked, but clears the flag.
            SelectData data = (sender as CheckBox).DataContext as SelectData;
            if (data != null)
            {
                data.IsCheck = false;
            }

            this.tips1.Text = "已选择：" + CheckedCount();
        }

        /// <summary>
        /// 更新列表展示
        /// </summary>
        private void reflashData()
        {
            // Setting ItemsSource to null first forces the list box to rebuild from the same list
            // instance, so IsCheck changes made in code show up in the check boxes.
            this.listbox.ItemsSource = null;
            this.listbox.ItemsSource = typeS;

            this.tips1.Text = "已选择：" + CheckedCount();
        }

        /// <summary>
        /// 全选按钮
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void Btn_All_Click(object sender, RoutedEventArgs e)
        {
            // Sets the flag on every item in typeS and then rebinds, so the count shown becomes
            // typeS.Count.
            for (int i = 0; i < typeS.Count(); i++)
            {
                typeS[i].IsCheck = true;
            }

            reflashData();
        }

        /// <summary>
        /// 翻转选择按钮
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void Btn_Filp_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < typeS.Count(); i++)
            {
                // Each flag is inverted: 2 of 7 checked becomes 5 of 7.
                typeS[i].IsCheck = !typeS[i].IsCheck;
            }

            reflashData();
        }

        /// <summary>
        /// 全不选按钮
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void Btn_Noall_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < typeS.Count(); i++)
            {
                // Clears every flag; after rebinding the count reads 0.
                typeS[i].IsCheck = false;
            }

            reflashData();
        }

        /// <summary>
        /// 校验文档
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void cb_viewOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            // In a family document the box may stay unchecked; in any other document it is checked
            // again at once, so it stays checked.
            if (this.doc.IsFamilyDocument)
            {
                return;
            }

            this.cb_viewOnly.IsChecked = true;
            return;
        }

        /// <summary>
        /// 启动执行
        /// </summary>
        /// <param name="sender">触发按键对象</param>
        /// <param name="e">事件参数</param>
        private void cb_viewOnly_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box needs no action.
            return;
        }

        /// <summary>
        /// 已选中的数量
        /// </summary>
        /// <returns>数量</returns>
        private int CheckedCount()
        {
            // A linear count of the checked items in typeS, used for the 已选择 label.
            int count = 0;
            foreach (SelectData data in typeS)
            {
                if (data.IsCheck)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
