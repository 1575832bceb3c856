namespace 快速弹夹
{
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    internal sealed partial class Settings1 : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings1 defaultInstance = ((Settings1)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings1())));

        public static Settings1 Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("700")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string gaocha
        {
            get { return ((string)(this["gaocha"])); }
            set { this["gaocha"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string angel
        {
            get { return ((string)(this["angel"])); }
            set { this["angel"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte RGB_r
        {
            get { return ((byte)(this["RGB_r"])); }
            set { this["RGB_r"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte RGB_g
        {
            get { return ((byte)(this["RGB_g"])); }
            set { this["RGB_g"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte RGB_b
        {
            get { return ((byte)(this["RGB_b"])); }
            set { this["RGB_b"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Numbering
        {
            get { return ((string)(this["Numbering"])); }
            set { this["Numbering"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int FamilyIndex
        {
            get { return ((int)(this["FamilyIndex"])); }
            set { this["FamilyIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int FamilysymbolIndex
        {
            get { return ((int)(this["FamilysymbolIndex"])); }
            set { this["FamilysymbolIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Nofront
        {
            get { return ((string)(this["Nofront"])); }
            set { this["Nofront"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Noback
        {
            get { return ((string)(this["Noback"])); }
            set { this["Noback"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("编号")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TarParamName
        {
            get { return ((string)(this["TarParamName"])); }
            set { this["TarParamName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int NoCountIndex
        {
            get { return ((int)(this["NoCountIndex"])); }
            set { this["NoCountIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TabManager
        {
            get { return ((string)(this["TabManager"])); }
            set { this["TabManager"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QRcodeSavePath
        {
            get { return ((string)(this["QRcodeSavePath"])); }
            set { this["QRcodeSavePath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QRcodeLogoPath
        {
            get { return ((string)(this["QRcodeLogoPath"])); }
            set { this["QRcodeLogoPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QRcodeInstaParam
        {
            get { return ((string)(this["QRcodeInstaParam"])); }
            set { this["QRcodeInstaParam"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QRcodeFsParam
        {
            get { return ((string)(this["QRcodeFsParam"])); }
            set { this["QRcodeFsParam"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QRcodeSettings
        {
            get { return ((string)(this["QRcodeSettings"])); }
            set { this["QRcodeSettings"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int SavingCount
        {
            get { return ((int)(this["SavingCount"])); }
            set { this["SavingCount"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsFirstUse
        {
            get { return ((bool)(this["IsFirstUse"])); }
            set { this["IsFirstUse"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15,50;20,50;25,50;32,50;40,50;50,65;65,80;70,100;75,100;80,110;90,125;100,150;" +
            "150,200;160,200;200,250;250,300;280,350;300,350;")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RadioCasingSetting
        {
            get { return ((string)(this["RadioCasingSetting"])); }
            set { this["RadioCasingSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool HasLisence
        {
            get { return ((bool)(this["HasLisence"])); }
            set { this["HasLisence"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DateTimeNow
        {
            get { return ((string)(this["DateTimeNow"])); }
            set { this["DateTimeNow"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int UsedDay
        {
            get { return ((int)(this["UsedDay"])); }
            set { this["UsedDay"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string gaocha2
        {
            get { return ((string)(this["gaocha2"])); }
            set { this["gaocha2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AlignMepSetting
        {
            get { return ((string)(this["AlignMepSetting"])); }
            set { this["AlignMepSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1;0;注释;0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MepUnderFloorSetting
        {
            get { return ((string)(this["MepUnderFloorSetting"])); }
            set { this["MepUnderFloorSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False;True;45")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LinkMepCurveSetting
        {
            get { return ((string)(this["LinkMepCurveSetting"])); }
            set { this["LinkMepCurveSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False;True;500;45")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MepBranchChangedSetting
        {
            get { return ((string)(this["MepBranchChangedSetting"])); }
            set { this["MepBranchChangedSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string userName
        {
            get { return ((string)(this["userName"])); }
            set { this["userName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string usedTrial
        {
            get { return ((string)(this["usedTrial"])); }
            set { this["usedTrial"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1130;500;True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AutoSplitMepSetting
        {
            get { return ((string)(this["AutoSplitMepSetting"])); }
            set { this["AutoSplitMepSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True;1000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MepDimSetting
        {
            get { return ((string)(this["MepDimSetting"])); }
            set { this["MepDimSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True;True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ElemToFloorSetting
        {
            get { return ((string)(this["ElemToFloorSetting"])); }
            set { this["ElemToFloorSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int BasePointTime
        {
            get { return ((int)(this["BasePointTime"])); }
            set { this["BasePointTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2027/10/30")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EndDate
        {
            get { return ((string)(this["EndDate"])); }
            set { this["EndDate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Setting
        {
            get { return ((string)(this["Setting"])); }
            set { this["Setting"] = value; }
        }
    }
}
