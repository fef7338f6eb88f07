/*
 * Checks what the gallery lists and how it reacts. An empty or missing folder still opens with a
 * count of 0, and only files whose endings match the compared forms are listed, in any letter
 * case. The folder comes from the settings, or, when saving is off, from a folder next to the
 * program. A click selects an item and enables the action buttons, and the refresh button picks up
 * files added after loading.
 */
using System.IO;
using System.Windows.Forms;
using Manina.Windows.Forms;
using Xunit;

public class GalleryTests
{
    [Fact]
    public void Start_ShowsTheFormOnAnEmptyOrMissingFolder()
    {
        foreach (string folder in new[] { Gui.Folder(), Path.Combine(Gui.Folder(), "missing") })
        {
            using (MainForm form = Gui.Open(folder))
            {
                Assert.True(form.Visible);
                Assert.Equal("0", Gui.Get<Label>(form, "countLabel").Text);
            }
        }
    }

    [Fact]
    public void Load_ListsTheFilesWithTheComparedEndingsInAnyCase()
    {
        // Three files, two listed: the lower-cased Jpg ending still matches, while c.png carries
        // the readable ending rather than the compared form of Png and is skipped.
        using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png, "b" + Gui.Jpg.ToLowerInvariant(), "c.png")))
        {
            Assert.Equal(2, Gui.Get<ImageListView>(form, "imageListView").Items.Count);
            Assert.Equal("2", Gui.Get<Label>(form, "countLabel").Text);
        }
    }

    [Fact]
    public void Load_ReadsTheFolderThatTheSettingsName()
    {
        // Open(null) turns settingSave off, so the form is expected to read this folder, whose
        // path is StartupPath with this text appended; the folder is deleted afterwards so other
        // tests see no extra files.
        string own = Application.StartupPath + "cvR^XZL";
        Directory.CreateDirectory(own);
        Gui.Picture(Path.Combine(own, "own" + Gui.Png));
        try
        {
            using (MainForm form = Gui.Open(null))
            {
                Assert.Equal(Path.Combine(own, "own" + Gui.Png), Gui.Get<ImageListView>(form, "imageListView").Items[0].FileName);
            }
            // With settingSave on, the folder from the settings is read instead of the one next to
            // StartupPath.
            using (MainForm form = Gui.Open(Gui.Folder("set" + Gui.Png)))
            {
                Assert.Equal("set" + Gui.Png, Gui.Get<ImageListView>(form, "imageListView").Items[0].Text);
            }
        } finally
        {
            Directory.Delete(own, true);
        }
    }

    [Fact]
    public void Select_AClickFillsTheNameAndEnablesTheButtons()
    {
        using (MainForm form = Gui.Open(Gui.Folder("a" + Gui.Png)))
        {
            Assert.False(Gui.Get<Button>(form, "editButton").Enabled);
            Gui.ClickFirstItem(form, 1);
            Assert.Equal("a" + Gui.Png, Gui.Get<TextBox>(form, "selectedTextBox").Text);
            foreach (string button in new[] { "deleteButton", "uploadButton", "editButton", "viewButton", "copyButton" })
            {
                Assert.True(Gui.Get<Button>(form, button).Enabled, button);
            }
        }
    }

    [Fact]
    public void Refresh_ListsAPictureAddedAfterTheLoad()
    {
        string folder = Gui.Folder("a" + Gui.Png);
        using (MainForm form = Gui.Open(folder))
        {
            // The picture is written after the form has loaded, so only the refresh click can
            // bring the list from one item to two.
            Gui.Picture(Path.Combine(folder, "b" + Gui.Png));
            Gui.Get<Button>(form, "refreshButton").PerformClick();
            Assert.Equal(2, Gui.Get<ImageListView>(form, "imageListView").Items.Count);
            Assert.Equal("2", Gui.Get<Label>(form, "countLabel").Text);
        }
    }
}
