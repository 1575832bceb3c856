/*
 * Applies the same length units and project base point values to every .rvt file in a chosen
 * folder. Execute shows the settings window and stops if it was not confirmed. Otherwise, for each
 * file, OpenRvtFile puts the opened document into _doc, SetRvtUnit and SetRvtPosition change it in
 * their own transactions, the document is saved, CloseRvtFile closes it and a row is added to dt.
 * Because _doc carries the document between these calls, they must run in that order, one file at
 * a time. FitDatatable then shows dt, and BasePointClass turns the window's inputs into feet and
 * half-turns.
 */
using System;
using System.Data;
using System.IO;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class BasePointSetter : IExternalCommand
    {
        private Document _doc;
        DataTable dt;
        /// <summary>
        /// Gives every .rvt of the folder chosen in the window its units and project base point
        /// values, saves it and lists it.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            BasePointSetterWPF setterWindow = new BasePointSetterWPF();
            var handle = new System.Windows.Interop.WindowInteropHelper(setterWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            setterWindow.ShowDialog();
            // When the window has not set isContinue, the command returns Cancelled before any
            // file is opened.
            if (!setterWindow.isContinue)
            {
                return Result.Cancelled;
            }

            //文件、序号、结果
            dt = new DataTable();
            dt.Columns.Add("文件");
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("结果");
            int fileNo = 0;
            // Only the top level of the folder is searched.
            foreach (string strFilePath in Directory.GetFiles(setterWindow.strProjectFilePath, "*.rvt"))
            {
                OpenRvtFile(commandData.Application.Application, strFilePath);
                // Index 0 sets millimetres and 1 sets metres; any other index leaves the units
                // unchanged.
                SetRvtUnit(_doc, setterWindow.cb_Unit.SelectedIndex);
                // Only the first flag is true, so the project base point gets bpc's elevation and
                // the block using the zero-elevation vector is skipped.
                SetRvtPosition(_doc, setterWindow.bpc, true, false, false, false);
                // Saving must happen here because CloseRvtFile closes the document without saving.
                _doc.Save();
                CloseRvtFile();
                // The pre-increment numbers rows from 1; a row is added only after the steps above
                // have returned.
                addCheckRow(dt, ++fileNo, "已设置", Path.GetFileName(strFilePath));
            }
            FitDatatable();
            return Result.Succeeded;
        }

        private void SetRvtUnit(Document doc, int index)
        {
            // Only SetUnits needs the transaction, so it is started just around that call; for an
            // index other than 0 or 1 it is never started, and the using block disposes it
            // unstarted.
            using (Transaction trans = new Transaction(doc, "坐标和高程设置"))
            {
                switch (index)
                {
                    case 0:
                        {
                            Autodesk.Revit.DB.FormatOptions FO = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
                            //参照RevitLookup读取.
                            Autodesk.Revit.DB.Units docUnits = doc.GetUnits();

                            FO.SetUnitTypeId(UnitTypeId.Millimeters);
                            docUnits.SetFormatOptions(SpecTypeId.Length, FO);
                            trans.Start();
                            doc.SetUnits(docUnits);
                            trans.Commit();

                            break;
                        }
                    case 1:
                        {
                            Autodesk.Revit.DB.FormatOptions FO = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
                            //参照RevitLookup读取.
                            Autodesk.Revit.DB.Units docUnits = doc.GetUnits();

                            FO.SetUnitTypeId(UnitTypeId.Meters);
                            docUnits.SetFormatOptions(SpecTypeId.Length, FO);
                            trans.Start();
                            doc.SetUnits(docUnits);
                            trans.Commit();
                            break;
                        }

                }
            }
        }

        private void SetRvtPosition(Document doc, BasePointClass bpc, Boolean b1, Boolean b2, Boolean b3, Boolean b4)
        {
            // X is east/west, Y is north/south and Z is elevation, all already in feet.
            XYZ vecBP = new XYZ(bpc.dEW, bpc.dNS, bpc.dEL);
            XYZ vecPBP = new XYZ(bpc.dEW, bpc.dNS, 0);
            // bpc keeps the angle in half-turns, so multiplying by π gives radians: 90° is stored
            // as 0.5, which becomes π/2.
            double dZAngelRadians = bpc.dAngel * Math.PI;

            using (Transaction trans = new Transaction(doc, "坐标和高程设置"))
            {
                trans.Start();
                if (b1 == true)
                {
                    // All four values are written in one transaction, so they commit together.
                    Element BPElement = BasePoint.GetProjectBasePoint(doc);
                    BPElement.get_Parameter(BuiltInParameter.BASEPOINT_EASTWEST_PARAM).Set(vecBP.X);
                    BPElement.get_Parameter(BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM).Set(vecBP.Y);
                    BPElement.get_Parameter(BuiltInParameter.BASEPOINT_ELEVATION_PARAM).Set(vecBP.Z);
                    BPElement.get_Parameter(BuiltInParameter.BASEPOINT_ANGLETON_PARAM).Set(dZAngelRadians);
                }
                if (b2 == true)
                {
                    Element PBPElement = BasePoint.GetProjectBasePoint(doc);
                    PBPElement.get_Parameter(BuiltInParameter.BASEPOINT_EASTWEST_PARAM).Set(vecPBP.X);
                    PBPElement.get_Parameter(BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM).Set(vecPBP.Y);
                    PBPElement.get_Parameter(BuiltInParameter.BASEPOINT_ELEVATION_PARAM).Set(vecPBP.Z);
                    PBPElement.get_Parameter(BuiltInParameter.BASEPOINT_ANGLETON_PARAM).Set(dZAngelRadians);
                }

                trans.Commit();
            }

        }

        /// <summary>
        /// Shows the rows of dt in the grid window.
        /// </summary>
        private void FitDatatable()
        {
            CheckSZ_IFCWPF_DG dgWindow = new CheckSZ_IFCWPF_DG(dt);
            var handle = new System.Windows.Interop.WindowInteropHelper(dgWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            dgWindow.ShowDialog();
        }

        public void OpenRvtFile(Autodesk.Revit.ApplicationServices.Application app, string strFilePath)
        {
            //打开模型
            Autodesk.Revit.DB.BasicFileInfo basicFileInfo = Autodesk.Revit.DB.BasicFileInfo.Extract(strFilePath);
            // Workshared files are opened with all worksets closed; other files are opened
            // directly by path.
            if (basicFileInfo.IsWorkshared)
            {
                Autodesk.Revit.DB.OpenOptions openOptions = new Autodesk.Revit.DB.OpenOptions();
                openOptions.SetOpenWorksetsConfiguration(new Autodesk.Revit.DB.WorksetConfiguration(Autodesk.Revit.DB.WorksetConfigurationOption.CloseAllWorksets));
                _doc = app.OpenDocumentFile(Autodesk.Revit.DB.ModelPathUtils.ConvertUserVisiblePathToModelPath(strFilePath), openOptions);
            }
            else
            {
                _doc = app.OpenDocumentFile(strFilePath);
            }
        }

        public void CloseRvtFile()
        {
            try
            {
                // Close(false) discards unsaved changes; if it throws, the message is shown and
                // _doc keeps the old document.
                _doc.Close(false);
                _doc = null;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The parameters come in a different order from the columns: addCheckRow(dt, 1, "已设置",
        /// "a.rvt") adds the row ("a.rvt", 1, "已设置").
        /// </summary>
        public static void addCheckRow(DataTable dt, int column1No, string column2Type, string column3Major)
        {
            dt.Rows.Add(column3Major, column1No, column2Type);
        }
    }

    /// <summary>
    /// Holds the base point values: dNS, dEW and dEL in feet and dAngel in half-turns, each 0
    /// unless a constructor sets it.
    /// </summary>
    public class BasePointClass
    {
        public double dNS;
        public double dEW;
        public double dEL;
        public double dAngel;

        /// <summary>
        /// NS, EW and EL are in feet; a value whose box is not ticked stays 0. The angle text is in
        /// degrees and kept in half-turns (180° is 1). X_Select 1 (Y) reads the N/S and E/W
        /// values the other way round.
        /// </summary>
        public BasePointClass(double NS, bool? isNS, double EW, bool? isEW, double EL, bool? isEL,
                              string Angel, bool? isAngel, int X_Select)
        {
            // A null bool? counts as unticked, the same as false.
            double ns = isNS == true ? NS : 0;
            double ew = isEW == true ? EW : 0;
            // Example with X_Select 1: NS 10 ticked and EW 20 unticked gives ns 10 and ew 0, so
            // dNS is 0 and dEW is 10.
            dNS = X_Select == 1 ? ew : ns;
            dEW = X_Select == 1 ? ns : ew;
            dEL = isEL == true ? EL : 0;

            double angelDegrees;
            // An unticked or unparseable angle leaves dAngel at 0.
            if (isAngel == true && double.TryParse(Angel, out angelDegrees))
            {
                dAngel = angelDegrees / 180;
            }
        }

        /// <summary>
        /// As above, but NS, EW and EL come in metres (Class1.feetToMetres) and are kept in feet.
        /// isNSParsed false (the N/S text did not parse) leaves N/S out as an unticked box does.
        /// </summary>
        public BasePointClass(double NS, bool? isNS, double EW, bool? isEW, double EL, bool? isEL,
                              string Angel, bool? isAngel, int X_Select, bool isNSParsed)
            : this(NS / 0.3048, isNS, EW / 0.3048, isEW, EL / 0.3048, isEL, Angel, isAngel, X_Select)
        {
            // The metre values were already divided by 0.3048 in the call to the first
            // constructor, so 3.048 m becomes 10 ft; a failed N/S parse then clears the field that
            // holds the N/S input.
            if (!isNSParsed)
            {
                // With X_Select 1 the N/S input was stored in dEW, so that is the field cleared.
                if (X_Select == 1)
                {
                    dEW = 0;
                }
                else
                {
                    dNS = 0;
                }
            }
        }
    }
}
