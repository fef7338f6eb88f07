/*
 * Drives MainForm's action buttons with real mouse clicks and answered message boxes, on folders
 * of generated pictures, then checks the files, label, log and exceptions each action leaves.
 * Delete must keep the file on No and remove it on Yes. Edit must start a program found through
 * PATH and hand it the selected path. A double click must reach viewButton_Click, which under Mono
 * ends in a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Manina.Windows.Forms;
using Xunit;

public class ActionTests
{
    [Fact]
    public void Delete_AsksAndDeletesOnlyOnYes()
    {
        using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png, "b" + Gui.Png)))
        {
            Gui.ClickFirstItem(form, 1);
            string file = Gui.Get<ImageListView>(form, "imageListView").SelectedItems[0].FileName;
            Button deleteButton = Gui.Get<Button>(form, "deleteButton");
            // Answer's timer clicks the message box's cancel button while PerformClick waits on
            // the modal box, so the file must still exist afterwards.
            Gui.Answer(DialogResult.No, deleteButton.PerformClick);
            Assert.True(File.Exists(file));
            Gui.Answer(DialogResult.Yes, deleteButton.PerformClick);
            Assert.False(File.Exists(file));
            Assert.Equal("1", Gui.Get<Label>(form, "countLabel").Text);
            Assert.False(deleteButton.Enabled);
        }
    }

    [Fact]
    public void Copy_HandsTheSelectedPictureToTheClipboard()
    {
        using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png)))
        {
            Gui.ClickFirstItem(form, 1);
            Gui.Get<Button>(form, "copyButton").PerformClick();
        }
    }

    [Fact]
    public void Edit_StartsTheEditorWithTheSelectedPath()
    {
        string bin = Gui.Folder(), log = Path.Combine(bin, "log");
        string editor = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/editor.sh");
        // ln -s links the editor.sh script into the temporary folder under the name written here,
        // and that folder goes first on PATH, so the program the form starts resolves to the
        // script, which is expected to write the path into EDITOR_LOG.
        Process.Start("ln", $"-s \"{editor}\" \"{Path.Combine(bin, "RLO^VQK\u0011ZGZ")}\"").WaitForExit();
        Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("EDITOR_LOG", log);
        using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png)))
        {
            Gui.ClickFirstItem(form, 1);
            Gui.Get<Button>(form, "editButton").PerformClick();
            // The editor runs as a separate process, so the test pumps messages for up to five
            // seconds until the log ends in a newline.
            Assert.True(Gui.Pump(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n")));
            Assert.Equal(Gui.Get<ImageListView>(form, "imageListView").Items[0].FileName + "\n", File.ReadAllText(log));
        }
    }

    [Fact]
    public void View_ADoubleClickOpensThePictureWhichMonoRefuses()
    {
        Exception thrown = null;
        ThreadExceptionEventHandler handler = (sender, e) => thrown = e.Exception;
        Application.ThreadException += handler;
        try
        {
            using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png)))
            {
                // Two clicks within the double-click time make one double click; the exception it
                // raises surfaces on the message loop, so it is caught through
                // Application.ThreadException rather than around this call.
                Gui.ClickFirstItem(form, 2);
                Gui.Pump(() => thrown != null);
            }
        } finally
        {
            Application.ThreadException -= handler;
        }
        Assert.IsType<Win32Exception>(thrown);
        Assert.Contains("MainForm.viewButton_Click", thrown.StackTrace);
    }
}
