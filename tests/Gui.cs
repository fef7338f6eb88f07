using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Manina.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Snapper.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens MainForm as Program does, on a folder of pictures that a test makes, and works it as a user would.
internal static class Gui
{
    // Endings as MainForm.LoadImages compares them, not decoded.
    public const string Png = "\u0011OQX", Jpg = "\u0011UOX";

    public static string Folder(params string[] names)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        foreach (string name in names)
        {
            Picture(Path.Combine(folder, name));
        }
        return folder;
    }

    public static void Picture(string path)
    {
        using (Bitmap bitmap = new Bitmap(8, 8))
        {
            bitmap.Save(path, ImageFormat.Png);
        }
    }

    public static MainForm Open(string folder)
    {
        Settings.Default.settingSave = folder != null;
        Settings.Default.settingSaveLocation = folder ?? "";
        MainForm form = new MainForm();
        form.Show();
        Pump(() => false, SystemInformation.DoubleClickTime); // the last test's click and the next make no double-click
        return form;
    }

    public static T Get<T>(MainForm form, string name)
    {
        return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    // A real mouse click (xdotool) at the place of the first item of the gallery.
    public static void ClickFirstItem(MainForm form, int clicks)
    {
        Point point = Get<ImageListView>(form, "imageListView").PointToScreen(new Point(50, 50));
        Process.Start("xdotool", $"mousemove {point.X} {point.Y} click --repeat {clicks} --delay 80 1").WaitForExit();
        Pump(() => Get<ImageListView>(form, "imageListView").SelectedItems.Count > 0);
    }

    // Answers the MessageBox that the action opens with its Yes (accept) or No (cancel) button.
    public static void Answer(DialogResult answer, Action action)
    {
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    IButtonControl button = answer == DialogResult.Yes ? open.AcceptButton : open.CancelButton;
                    if (button != null)
                    {
                        timer.Stop();
                        button.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            action();
        }
    }

    public static bool Pump(Func<bool> until, int milliseconds = 5000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!until() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return until();
    }
}
