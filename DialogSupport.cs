/*
 * Shows the Win32 save and open file dialogs from WPF, with default extension, filter and titles
 * looked up by fixed keys in the Configuration given to the constructor. Both methods start in the
 * folder passed by ref and, when the user confirms, write the chosen file's folder back into it,
 * so a caller can pass it again next time.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;

namespace bravoRix
{
  public class DialogSupport
  {
    /// <summary>
    /// Keys shared by both dialogs, so save and open offer the same extension and filter.
    /// </summary>
    private const String _keyDefaultExt = "Dialoge.ConfigFile.DefaultExt";
    private const String _keyFilter = "Dialoge.ConfigFile.Filter";
    private const String _keySaveFileDialogTitel = "Dialoge.ConfigFile.SaveFileDialog.Titel";
    private const String _keyOpenFileDialogTitel = "Dialoge.ConfigFile.OpenFileDialog.Titel";
    private Configuration _configuration;

    public DialogSupport(Configuration configuration)
    {
      _configuration = configuration;
    }

    /// <summary>
    /// Returns true only when the user confirms; on cancel fileName is empty and directory keeps
    /// its old value.
    /// </summary>
    public bool SaveFileDialog(Window ownerWindow, ref string directory, out string fileName)
    {
      bool result = false;
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.AddExtension = true;           // Append extension if none given
      dialog.CheckPathExists = true;
      dialog.DefaultExt = _configuration.GetLanguageTextByKey(_keyDefaultExt);
      dialog.Filter = _configuration.GetLanguageTextByKey(_keyFilter);
      // The folder handed in, such as the last one chosen, or My Documents when none is given.
      dialog.InitialDirectory = String.IsNullOrEmpty(directory) ? FileSupport.GetFolderMyDocuments() : directory;
      dialog.OverwritePrompt = true;        // Warn anytime overwriting a file
      dialog.Title = _configuration.GetLanguageTextByKey(_keySaveFileDialogTitel);
      // With an owner the dialog is modal to that window; without one it is shown without an
      // owner.
      if (ownerWindow != null)
      {
        result = (bool)dialog.ShowDialog(ownerWindow);
      }
      else
      {
        result = (bool)dialog.ShowDialog();
      }
      if (result)
      {
        fileName = dialog.FileName;
        // For example, a chosen "C:\Data\a.cfg" sets directory to "C:\Data".
        directory = Path.GetDirectoryName(fileName);
        return true;
      }
      else
      {
        fileName = String.Empty;
        return false;
      }
    }

    /// <summary>
    /// Same contract as SaveFileDialog, but without an overwrite prompt and only one existing file
    /// can be picked.
    /// </summary>
    public bool OpenFileDialog(Window ownerWindow, ref string directory, out string fileName)
    {
      bool result = false;
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.CheckFileExists = true;        // The file must exist 
      dialog.DefaultExt = _configuration.GetLanguageTextByKey(_keyDefaultExt);
      dialog.Filter = _configuration.GetLanguageTextByKey(_keyFilter);
      // The folder handed in, such as the last one chosen, or My Documents when none is given.
      dialog.InitialDirectory = String.IsNullOrEmpty(directory) ? FileSupport.GetFolderMyDocuments() : directory;
      dialog.Multiselect = false;            // Select only one file
      dialog.Title = _configuration.GetLanguageTextByKey(_keyOpenFileDialogTitel);

      if (ownerWindow != null)
      {
        result = (bool)dialog.ShowDialog(ownerWindow);
      }
      else
      {
        result = (bool)dialog.ShowDialog();
      }
      if (result)
      {
        fileName = dialog.FileName;
        // Only updated on success, so cancelling keeps the caller's folder.
        directory = Path.GetDirectoryName(fileName);
        return true;
      }
      else
      {
        fileName = String.Empty;
        return false;
      }
    }

  }
}
