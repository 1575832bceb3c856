using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace 快速弹夹MEP
{
    public static class Common
    {
        //提示
        public static void alert(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg, "提示");
        }

        //以 Revit 主窗口为父窗口打开非模态窗口
        public static void showModeless(System.Windows.Window w)
        {
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
        }
    }

    /// <summary>
    /// Revit gives no way to find a transaction that is open on a document, so the windows open
    /// theirs through this manager, which can then close one that an error left open.
    /// </summary>
    public class TransactionManager
    {
        public static TransactionManager Instance { get; } = new TransactionManager();

        private Transaction transaction;

        private TransactionManager()
        {
        }

        /// <summary>
        /// Starts a transaction on doc unless the one held is still open.
        /// </summary>
        public void EnsureInTransaction(Document doc, string name)
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started) return;
            transaction = new Transaction(doc, name);
            transaction.Start();
        }

        /// <summary>
        /// Commits the transaction held; the work in it is done.
        /// </summary>
        public void TransactionTaskDone()
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started) transaction.Commit();
            transaction = null;
        }

        /// <summary>
        /// Rolls back the transaction held if it is still open, so that a new one can start.
        /// </summary>
        public void ForceCloseTransaction()
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started) transaction.RollBack();
            transaction = null;
        }
    }

    public static class Car
    {
        //全局参数：元素Id
        public static List<int> ids = new List<int>();
    }
}
