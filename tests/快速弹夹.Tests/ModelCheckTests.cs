using System;
using System.IO;
using Autodesk.Revit.DB;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>
    /// The model check's database side, which its windows rest on: the submit path, which
    /// refuses empty fields and otherwise stops at the database's encryption licence
    /// (System.Data.SQLite's SEE, which is not here).
    /// </summary>
    public class ModelCheckTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own directory, which Dispose
        /// deletes recursively.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "模型检查" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// A PathName marks the model as saved. The database file name is taken from it, as in
        /// a_模型检查.hbdb.
        /// </summary>
        private Document SavedModel() => new Document("a") { PathName = Path.Combine(dir, "a.rvt") };

        private string Png(string name)
        {
            string file = Path.Combine(dir, name);
            // The file only needs to exist; its content is not read by these tests.
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            return file;
        }

        [Fact]
        public void AddNewCheckMsgRefusesAnEmptyCheckerWithItsOwnMessage()
        {
            // A checker of one space counts as empty.
            var ex = Assert.Throws<Exception>(() => new ModelCheckManager().AddNewCheckMsg(SavedModel(), "错误", " ", "建筑", "墙 123;", Png("p.png"), Png("3d.png")));
            Assert.Equal("修改者，修改区域，修改问题不可为空值！！！", ex.Message);
        }

        [Fact]
        public void SubmittingACheckMessageStopsAtTheDatabaseEncryptionLicence()
        {
            var ex = Assert.Throws<FileNotFoundException>(() => new WriteHiveDB().addNewCheckMsg(SavedModel(), "错误", "张三", "建筑", "墙 123;", Png("p.png"), Png("3d.png")));
            Assert.Contains("System.Data.SQLite.SEE.License", ex.Message);
        }

        [Fact]
        public void AMissingScreenshotIsReportedBeforeTheDatabaseIsOpened()
        {
            Assert.Throws<FileNotFoundException>(() => new ModelCheckManager().AddNewCheckMsg(SavedModel(), "错误", "张三", "建筑", "墙 123;", Path.Combine(dir, "none.png"), Png("3d.png")));
            // The missing screenshot throws before a_模型检查.hbdb is created.
            Assert.False(File.Exists(Path.Combine(dir, "a_模型检查.hbdb")));
        }

        [Fact]
        public void CopyWordTempReportsTheSavedCopyOnlyWhenItIsFree()
        {
            string template = Png("模板.docx"), copy = Path.Combine(dir, "a_1.docx");
            Assert.True(ModelCheckManager.copyWordTemp(template, copy));
            // With the copy held open under FileShare.None, the copy is reported as false rather
            // than thrown.
            using (new FileStream(copy, FileMode.Open, FileAccess.Write, FileShare.None))
                Assert.False(ModelCheckManager.copyWordTemp(template, copy));
        }
    }
}
