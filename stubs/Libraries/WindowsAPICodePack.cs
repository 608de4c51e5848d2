// Stand-in for the Windows API Code Pack (Microsoft.WindowsAPICodePack.Dialogs), which no registry
// here serves: the folder choice is handed on to WPF's own OpenFolderDialog.
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public bool EnsurePathExists { get; set; }
        public bool EnsureFileExists { get; set; }
        public bool AllowNonFileSystemItems { get; set; }
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public string Title { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new OpenFolderDialog { InitialDirectory = InitialDirectory, Title = Title };
            if (dialog.ShowDialog() != true)
                return CommonFileDialogResult.Cancel;
            FileName = dialog.FolderName;
            return CommonFileDialogResult.Ok;
        }
    }
}
