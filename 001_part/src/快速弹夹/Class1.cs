using System;
using System.Windows.Forms;

namespace 快速弹夹
{
    /// <summary>
    /// Folder choice and length text conversions for the base point window.
    /// </summary>
    public static class Class1
    {
        /// <summary>
        /// Shows a folder dialog with the given title. Returns the chosen folder, or an empty
        /// string when the dialog is cancelled.
        /// </summary>
        public static string SelectDirectory(string description)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = description;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Millimetre text to feet (Revit internal units). Text that does not parse counts as 0.
        /// </summary>
        public static double mmToFoot(string text)
        {
            double mm;
            double.TryParse(text, out mm);
            return mm / 304.8;
        }

        /// <summary>
        /// Feet text to metres. Item1 says whether the text parsed; when it did not, Item2 is 0.
        /// </summary>
        public static Tuple<bool, double> feetToMetres(string text)
        {
            double feet;
            bool isParsed = double.TryParse(text, out feet);
            return new Tuple<bool, double>(isParsed, feet * 0.3048);
        }
    }
}
