namespace 快速弹夹
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.UI;
    using Form = System.Windows.Forms.MessageBox;

    /// <summary>
    /// manager class for save and clean password
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    internal class LockFamily : IExternalCommand
    {
        /// <summary>
        /// 是否进行加密
        /// </summary>
        private bool IsJiami = true;

        /// <summary>
        /// 防止二次加密的标识
        /// </summary>
        private string logo = "logo_Z";

        /// <summary>
        /// 密码
        /// </summary>
        private string inputpassword = null;

        /// <summary>
        /// 是否删除参数关联
        /// </summary>
        private bool IsDeleteParamRelation;

        /// <summary>
        /// 加密加载的车站族，并删除不需要的类型
        /// </summary>
        /// <param name="commandData">命令数据(不可为空)：关联程序中的应用程序、窗口、文档和联合转换与Revit进行沟通的单一数据(其中可包括基本信息)。</param>
        /// <param name="message">如果通知关于运行指令不成功的任何消息都是可能的。</param>
        /// <param name="elements">可选选取类 ， 如果产生失败，就要求应用程序高亮度显示元素。</param>
        /// <returns>成功或失败。</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (commandData == null)
            {
                TaskDialog.Show("提示", "请启动Revit");
                return Result.Failed;
            }

            Document doc = commandData.Application.ActiveUIDocument.Document;

            // 工具无法在族文档中运行
            if (doc.IsFamilyDocument)
            {
                TaskDialog.Show("提示", "工具不支持在族文档中运行");
                return Result.Failed;
            }

            // 返回目前的视图
            View view = commandData.Application.ActiveUIDocument.Document.ActiveView;

            // 打开锁定族界面
            LockFamilywpf lockWindow = new LockFamilywpf(doc, view);
            var handle = new System.Windows.Interop.WindowInteropHelper(lockWindow);
            handle.Owner = Process.GetCurrentProcess().MainWindowHandle;
            lockWindow.ShowDialog();

            if (!lockWindow.Start)
            {
                return Result.Cancelled;
            }

            this.IsJiami = lockWindow.Isjiami;
            this.inputpassword = lockWindow.password.Text;
            this.IsDeleteParamRelation = lockWindow.cb_deleteRelate.IsChecked == true;

            // 收集需要处理的族
            FilteredElementCollector collector = lockWindow.cb_viewOnly.IsChecked == true
                ? new FilteredElementCollector(doc, view.Id)
                : new FilteredElementCollector(doc);

            List<ElementId> familyIds = new List<ElementId>();
            foreach (Element e in collector.OfClass(typeof(FamilyInstance)))
            {
                FamilyInstance fi = e as FamilyInstance;
                if (fi == null)
                {
                    continue;
                }

                ElementId familyId = fi.Symbol.Family.Id;
                if (!familyIds.Contains(familyId))
                {
                    familyIds.Add(familyId);
                }
            }

            // 操作车站构件的构件
            try
            {
                foreach (ElementId familyId in familyIds)
                {
                    Family family = doc.GetElement(familyId) as Family;

                    // 不同的族类型 Family
                    if (family == null || !family.IsEditable || family.IsInPlace)
                    {
                        continue;
                    }

                    int categoryId = family.FamilyCategory.Id.IntegerValue;
                    if (categoryId == (int)BuiltInCategory.OST_StructuralFraming ||
                        categoryId == (int)BuiltInCategory.OST_StructuralFramingSystem ||
                        categoryId == (int)BuiltInCategory.OST_StructuralColumns ||
                        categoryId == (int)BuiltInCategory.OST_StructuralFoundation ||
                        categoryId == (int)BuiltInCategory.OST_Stairs)
                    {
                        var document = doc.EditFamily(family);

                        using (Transaction trans = new Transaction(document, "locked"))
                        {
                            trans.Start();

                            if (this.IsDeleteParamRelation)
                            {
                                // 删除参数中的公式关联
                                var familyManager = document.FamilyManager;
                                foreach (FamilyParameter param in familyManager.Parameters)
                                {
                                    if (param.IsDeterminedByFormula)
                                    {
                                        familyManager.SetFormula(param, null);
                                    }
                                }
                            }

                            if (this.IsJiami)
                            {
                                // 防止二次加密
                                if (string.IsNullOrEmpty(GetSavingPassword(document)))
                                {
                                    SavePassword(document, inputpassword);
                                }
                            }
                            else
                            {
                                // 校验密码后清除
                                var p = GetSavingPassword(document);
                                if (p == inputpassword)
                                {
                                    CleanPassword(document);
                                }
                                else
                                {
                                    Debug.WriteLine($"{family.Name}密码不正确,不处理");
                                }
                            }

                            trans.Commit();
                        }

                        document.LoadFamily(doc, new projectFamLoadOption1());
                        document.Close(false);
                    }
                    else
                    {
                        Debug.WriteLine($"{family.Name}是{family.FamilyCategory.Name},不需要处理");
                    }
                }

                TaskDialog.Show("提示", "加锁处理成功");
            }
            catch (System.Exception ex)
            {
                // 错误详情
                Debug.WriteLine(ex.StackTrace);

                TaskDialog.Show("提示", "加锁处理失败" + Environment.NewLine +
                                       ex.ToString() + Environment.NewLine + ex.StackTrace);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// 投影视图加载选项
        /// </summary>
        private class projectFamLoadOption1 : IFamilyLoadOptions
        {
            /// <summary>
            /// 当发现现有同名族的时候
            /// </summary>
            /// <param name="familyInUse">族是否已使用</param>
            /// <param name="overwriteParameterValues">out参数，是否覆盖参数值</param>
            /// <returns>是否已加载</returns>
            bool IFamilyLoadOptions.OnFamilyFound(bool familyInUse,
                out bool overwriteParameterValues)
            {
                overwriteParameterValues = false;

                return true;
            }

            /// <summary>
            /// 如果找到正在使用的共享族同名实例及共享族类型参数
            /// </summary>
            /// <param name="sharedFamily">共享族句柄</param>
            /// <param name="familyInUse">该共享族是否已在项目中加载</param>
            /// <param name="source">out参数，传回FamilySource参数以改变默认行为</param>
            /// <param name="overwriteParameterValues">out参数，是否覆盖参数值</param>
            /// <returns>返回true以重新载入共享族及参数，否则返回false</returns>
            bool IFamilyLoadOptions.OnSharedFamilyFound(Family sharedFamily,
              bool familyInUse,
              out FamilySource source,
              out bool overwriteParameterValues)
            {
                overwriteParameterValues = true;
                source = FamilySource.Family;

                return true;
            }
        }

        /// <summary>
        /// 清除密码
        /// </summary>
        /// <param name="doc">文档</param>
        private void CleanPassword(Document doc)
        {
            var modelText = new FilteredElementCollector(doc)
                            .OfClass(typeof(ModelText))
                            .Cast<ModelText>()
                            .Where(x => x.Text.StartsWith("P"))
                            .ToList();
            if (modelText.Count > 0)
            {
                foreach (var item in modelText)
                {
                    doc.Delete(item.Id);
                }
            }
        }

        /// <summary>
        /// 保存密码
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="password">加锁的密码</param>
        private void SavePassword(Document doc, string password)
        {
            // 锁定密码
            CleanPassword(doc);

            // 格式化字符串
            string letter = "P" + password;

            // 创建模型文本
            ModelTextType modelType = new FilteredElementCollector(doc).OfClass(typeof(ModelTextType)).FirstElement() as ModelTextType;
            if (modelType == null)
            {
                return;
            }

            double depth = 1 / 304.8;
            SketchPlane sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero));
            ModelText mt = doc.FamilyCreate.NewModelText(letter, modelType, sketchPlane, XYZ.Zero, HorizontalAlign.Left, depth);

            // 隐藏，不可见
            mt.Visible = false;

            return;
        }

        /// <summary>
        /// 获取保存的密码
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>密码</returns>
        private string GetSavingPassword(Document doc)
        {
            var modelText = new FilteredElementCollector(doc)
                            .OfClass(typeof(ModelText))
                            .Cast<ModelText>()
                            .Where(x => x.Text.StartsWith("P"))
                            .ToList();
            if (modelText.Count > 0)
            {
                // 存储时前缀有一个标识
                foreach (var item in modelText)
                {
                    return item.Text.Substring(1);
                }

                return string.Empty;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
