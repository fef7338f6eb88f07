/*
 * Shows the files of one folder as thumbnails and lets the user act on the single selected file.
 * On load the folder comes from saved settings or from a subfolder of the application's start
 * path. LoadImages then fills the list with files whose names end in one of several fixed
 * suffixes. Selecting an item turns the action buttons on, and each action reads the file name of
 * the first selected item, so the buttons' enabled state guards every handler. Delete and refresh
 * both rebuild the list from the stored folder.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Manina.Windows.Forms;
using Snapper.Properties;

public sealed class MainForm : Form
{
    /// <summary>
    /// Set only in MainForm_Load and reused by every refresh, so a changed setting applies only
    /// when the form loads again.
    /// </summary>
    private DirectoryInfo imageDirectory;

    private ImageList imageList;

    private Button deleteButton;

    private TextBox selectedTextBox;

    private Button refreshButton;

    private Label countLabel;


    private Label totalLabel;


    private Label selectedLabel;

    private Button viewButton;

    private Button uploadButton;

    private Button editButton;

    private ImageListView imageListView;

    private ToolTip toolTip;

    private Button copyButton;

    /// <summary>
    /// Owns the tooltip and image list so that Dispose can release them together.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public MainForm() {
        InitializeComponent();
    }

    /// <summary>
    /// Rebuilds the list from scratch. Position cycles 0, 1, 2 over matching files only, and the
    /// item added at position 1 is disabled. With five matching files the positions are 0, 1, 2, 0,
    /// 1, so the second and fifth are disabled as they are added, before EnableAll runs over the
    /// whole list. Count tallies only matching files.
    /// </summary>
    private void LoadImages(DirectoryInfo directory)
    {
        this.Text = StringDecoder.el("");
        selectedTextBox.Text = StringDecoder.el("");
        imageListView.Items.Clear();
        // Layout stays suspended while items are added, so the control lays out once at
        // ResumeLayout.
        imageListView.SuspendLayout();
        int position = 0;
        int count = 0;
        // A missing folder yields an empty array instead of an exception, so the list and the
        // count end at zero.
        FileInfo[] files = directory.Exists ? directory.GetFiles() : new FileInfo[0];
        for (int i = 0; i < files.Length; i++)
        {
            FileInfo file = files[i];
            // Suffix checks ignore case. Files that match none of them are skipped and do not
            // advance position.
            if (file.Name.EndsWith(StringDecoder.el("\u0011UOX"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011OQX"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011]RO"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011V\\P"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011\\JM"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011ZRY"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011HRY"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011KVY"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011KVYY"), StringComparison.OrdinalIgnoreCase) || file.Name.EndsWith(StringDecoder.el("\u0011XVY"), StringComparison.OrdinalIgnoreCase))
            {
                imageListView.Items.Add(file.FullName);
                count++;
                if (position == 1)
                {
                    imageListView.Items[imageListView.Items.Count - 1].Enabled = false;
                }
                position++;
                if (position == 3)
                {
                    position = 0;
                }
            }
        }
        imageListView.EnableAll();
        countLabel.Text = count.ToString();
        imageListView.ResumeLayout();
        this.Text = StringDecoder.el("x^SSZMF");
    }

    /// <summary>
    /// MultiSelect is off, so at most one item is selected and the handlers below can read index 0.
    /// </summary>
    private void imageListView_SelectionChanged(object sender, EventArgs e)
    {
        if (imageListView.SelectedItems.Count > 0)
        {
            SetButtonsEnabled(true);
        } else
        {
            SetButtonsEnabled(false);
        }
    }

    private void imageListView_ItemDoubleClick(object sender, ItemClickEventArgs e)
    {
        viewButton.PerformClick();
    }
    /// <summary>
    /// The box is cleared again each time LoadImages runs.
    /// </summary>
    private void imageListView_ItemClick(object sender, ItemClickEventArgs e)
    {
        selectedTextBox.Text = imageListView.SelectedItems[0].Text;
    }
    /// <summary>
    /// If the chosen folder does not exist, LoadImages still runs and shows an empty list.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
        if (Settings.Default.settingSave)
        {
            imageDirectory = new DirectoryInfo(Settings.Default.settingSaveLocation);
        } else
        {
            imageDirectory = new DirectoryInfo(Application.StartupPath + StringDecoder.el("cvR^XZL"));
        }
        LoadImages(imageDirectory);
        imageListView.SetRenderer(new Manina.Windows.Forms.ImageListViewRenderers.DefaultRenderer());
    }

    private void SetButtonsEnabled(bool enabled)
    {
        deleteButton.Enabled = enabled;
        uploadButton.Enabled = enabled;
        editButton.Enabled = enabled;
        viewButton.Enabled = enabled;
        copyButton.Enabled = enabled;
    }
    private void refreshButton_Click(object sender, EventArgs e)
    {
        LoadImages(imageDirectory);
    }
    /// <summary>
    /// Asks first; on Yes the file is removed and the refresh reloads the list and clears the
    /// selection box.
    /// </summary>
    private void deleteButton_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show(StringDecoder.el("~MZ\u001FFPJ\u001FLJMZ\u001FFPJ\u001FH^QK\u001FKP\u001F[ZSZKZ\u001FKWVL\u001FlQ^O\0"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            File.Delete(imageListView.SelectedItems[0].FileName);
            refreshButton.PerformClick();
        }
    }
    private void viewButton_Click(object sender, EventArgs e)
    {
        Process.Start(imageListView.SelectedItems[0].FileName);
    }
    private void uploadButton_Click(object sender, EventArgs e)
    {
        UploadImage(imageListView.SelectedItems[0].FileName);
    }
    private void editButton_Click(object sender, EventArgs e)
    {
        OpenInEditor(imageListView.SelectedItems[0].FileName);
    }
    /// <summary>
    /// Posts the file as a base64 form field, with a header whose value joins a fixed prefix and
    /// ApiKeys.UploadKey. The response is read as ASCII, and a regex match is trimmed and copied to
    /// the clipboard. Any exception from reading the file, the request or the clipboard is shown
    /// with its message instead of escaping. The using block disposes the client either way.
    /// </summary>
    private void UploadImage(string fileName)
    {
        using (WebClient webClient = new WebClient())
        {
            webClient.Headers.Add(StringDecoder.el(""), StringDecoder.el("|SVZQK\u0012v{\u001F") + ApiKeys.UploadKey);
            NameValueCollection nameValueCollection = new NameValueCollection();
            try
            {
                // The whole file is held in memory, and base64 makes it about a third larger: a 3
                // MB file becomes a 4 MB field.
                nameValueCollection.Add(StringDecoder.el("VR^XZ"), Convert.ToBase64String(File.ReadAllBytes(fileName)));
                byte[] bytes = webClient.UploadValues(StringDecoder.el("WKKOL\u0005\u0010\u0010^OV\u0011VRXJM\u0011\\PR\u0010\u000C\u0010VR^XZ"), nameValueCollection);
                string input = Encoding.ASCII.GetString(bytes);
                Regex regex = new Regex(StringDecoder.el(""));
                string text = regex.Match(input).ToString();
                // The three replacements run in order, each on the result of the one before.
                text = text.Replace(StringDecoder.el(""), StringDecoder.el("")).Replace(StringDecoder.el("\u001D"), StringDecoder.el("")).Replace(StringDecoder.el("c\u0010"), StringDecoder.el("\u0010"));
                Clipboard.SetText(text);
                MessageBox.Show(StringDecoder.el("kWZ\u001FvR^XZ\u001FH^L\u001FLJ\\\\ZLYJSSF\u001FJOSP^[Z[\u001FKP\u001FvRXJM\u001F^Q[\u001F^\u001FMZLJSK\u001FSVQT\u001FH^L\u001F\\POVZ[\u001FKP\u001FFPJM\u001F\\SVO]P^M[\u0011"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringDecoder.el("kWZMZ\u001FH^L\u001F^Q\u001FZMMPM\u001FHWZQ\u001FJOSP^[VQX\u001FKP\u001FvRXJM\u0013\u001FVY\u001FKWVL\u001FOMP]SZR\u001F\\PQKVQJZL\u001F\\PQK^\\K\u001FKWZ\u001FlQ^OOZM\u001F[ZIZSPOZM\u0011") + Environment.NewLine + Environment.NewLine + StringDecoder.el("zMMPM\u0005\u001F") + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
    private void OpenInEditor(string fileName)
    {
        ProcessStartInfo processStartInfo = new ProcessStartInfo();
        processStartInfo.FileName = StringDecoder.el("RLO^VQK\u0011ZGZ");
        // Quoting keeps a path that contains spaces as a single argument.
        processStartInfo.Arguments = "\"" + fileName + "\"";
        Process.Start(processStartInfo);
    }

    private void copyButton_Click(object sender, EventArgs e)
    {
        // A Bitmap opened from a file keeps that file locked until it is disposed, so it is
        // released right after the copy.
        Bitmap bitmap = new Bitmap(imageListView.SelectedItems[0].FileName);
        Clipboard.SetImage(bitmap);
        bitmap.Dispose();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds the layout and wires the events, so the handlers above run only after the constructor
    /// has called this. Every action button except refresh starts disabled until an item is
    /// selected. Equal minimum and maximum sizes keep the window from being resized.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        imageList = new ImageList(components);
        deleteButton = new Button();
        selectedTextBox = new TextBox();
        refreshButton = new Button();
        countLabel = new Label();
        totalLabel = new Label();
        selectedLabel = new Label();
        viewButton = new Button();
        uploadButton = new Button();
        editButton = new Button();
        imageListView = new ImageListView();
        toolTip = new ToolTip(components);
        copyButton = new Button();
        this.SuspendLayout();
        imageList.ColorDepth = ColorDepth.Depth8Bit;
        imageList.ImageSize = new Size(16, 16);
        imageList.TransparentColor = Color.Transparent;
        deleteButton.Enabled = false;
        deleteButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQ{ZSZKZ\u0011vR^XZ"));
        deleteButton.Location = new Point(335, 6);
        deleteButton.Name = StringDecoder.el("]KQ{ZSZKZ");
        deleteButton.Size = new Size(41, 39);
        deleteButton.TabIndex = 24;
        this.toolTip.SetToolTip(deleteButton, StringDecoder.el("{ZSZKZ\u001FLZSZ\\KZ[\u001FlQ^O"));
        deleteButton.UseVisualStyleBackColor = true;
        deleteButton.Click += deleteButton_Click;
        selectedTextBox.BackColor = Color.White;
        selectedTextBox.Location = new Point(73, 15);
        selectedTextBox.Name = StringDecoder.el("KGKlZSZ\\KZ[");
        selectedTextBox.ReadOnly = true;
        selectedTextBox.Size = new Size(209, 23);
        selectedTextBox.TabIndex = 23;
        refreshButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQmZYMZLW\u0011vR^XZ"));
        refreshButton.Location = new Point(288, 6);
        refreshButton.Name = StringDecoder.el("]KQmZYMZLW");
        refreshButton.Size = new Size(41, 39);
        refreshButton.TabIndex = 22;
        this.toolTip.SetToolTip(refreshButton, StringDecoder.el("mZYMZLW\u001FKWZ\u001Fx^SSZMF"));
        refreshButton.UseVisualStyleBackColor = true;
        refreshButton.Click += refreshButton_Click;
        countLabel.AutoSize = true;
        countLabel.Location = new Point(144, 431);
        countLabel.Name = StringDecoder.el("S]S|PJQK");
        countLabel.Size = new Size(14, 15);
        countLabel.TabIndex = 21;
        countLabel.Text = StringDecoder.el("\u000F");
        totalLabel.AutoSize = true;
        totalLabel.Location = new Point(9, 431);
        totalLabel.Name = StringDecoder.el("S^]ZS\u000B");
        totalLabel.Size = new Size(135, 15);
        totalLabel.TabIndex = 20;
        totalLabel.Text = StringDecoder.el("kPK^S\u001F^RPJQK\u001FPY\u001FlQ^OL\u0005\u001F");
        selectedLabel.AutoSize = true;
        selectedLabel.Location = new Point(9, 18);
        selectedLabel.Name = StringDecoder.el("S^]ZS\r");
        selectedLabel.Size = new Size(58, 15);
        selectedLabel.TabIndex = 19;
        selectedLabel.Text = StringDecoder.el("lZSZ\\KZ[\u0005\u001F");
        viewButton.Enabled = false;
        viewButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQiVZH\u0011vR^XZ"));
        viewButton.Location = new Point(429, 6);
        viewButton.Name = StringDecoder.el("]KQiVZH");
        viewButton.Size = new Size(41, 39);
        viewButton.TabIndex = 18;
        this.toolTip.SetToolTip(viewButton, StringDecoder.el("iVZH\u001FKWZ\u001FLZSZ\\KZ[\u001FlQ^O"));
        viewButton.UseVisualStyleBackColor = true;
        viewButton.Click += viewButton_Click;
        uploadButton.Enabled = false;
        uploadButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQvRXJM\u0011vR^XZ"));
        uploadButton.Location = new Point(523, 6);
        uploadButton.Name = StringDecoder.el("]KQvRXJM");
        uploadButton.Size = new Size(41, 39);
        uploadButton.TabIndex = 17;
        this.toolTip.SetToolTip(uploadButton, StringDecoder.el("jOSP^[\u001FKWZ\u001FLZSZ\\KZ[\u001FlQ^O\u001FKP\u001FvRXJM"));
        uploadButton.UseVisualStyleBackColor = true;
        uploadButton.Click += uploadButton_Click;
        editButton.Enabled = false;
        editButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQo^VQK\u0011vR^XZ"));
        editButton.Location = new Point(476, 6);
        editButton.Name = StringDecoder.el("]KQo^VQK");
        editButton.Size = new Size(41, 39);
        editButton.TabIndex = 16;
        this.toolTip.SetToolTip(editButton, StringDecoder.el("zGOPMK\u001FKWZ\u001FLZSZ\\KZ[\u001FlQ^O\u001FKP\u001Fo^VQK"));
        editButton.UseVisualStyleBackColor = true;
        editButton.Click += editButton_Click;
        imageListView.AllowCheckBoxClick = false;
        imageListView.AllowColumnClick = false;
        imageListView.AllowColumnResize = false;
        imageListView.AllowDuplicateFileNames = true;
        imageListView.AllowPaneResize = false;
        imageListView.AutoRotateThumbnails = false;
        imageListView.BorderStyle = BorderStyle.FixedSingle;
        imageListView.ColumnHeaderFont = new Font(StringDecoder.el("|^SV]MV"), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        imageListView.DefaultImage = (Image)resources.GetObject(StringDecoder.el("VR^XZsVLKiVZH\u000E\u0011{ZY^JSKvR^XZ"));
        imageListView.EmptyRatingImage = (Image)resources.GetObject(StringDecoder.el("VR^XZsVLKiVZH\u000E\u0011zROKFm^KVQXvR^XZ"));
        imageListView.ErrorImage = (Image)resources.GetObject(StringDecoder.el("VR^XZsVLKiVZH\u000E\u0011zMMPMvR^XZ"));
        imageListView.GroupHeaderFont = new Font(StringDecoder.el("|^SV]MV"), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
        imageListView.Location = new Point(12, 52);
        imageListView.MultiSelect = false;
        imageListView.Name = StringDecoder.el("VR^XZsVLKiVZH\u000E");
        imageListView.PersistentCacheFile = StringDecoder.el("");
        imageListView.PersistentCacheSize = 100L;
        imageListView.Size = new Size(552, 373);
        imageListView.TabIndex = 14;
        imageListView.UseEmbeddedThumbnails = UseEmbeddedThumbnails.Auto;
        imageListView.ItemClick += imageListView_ItemClick;
        imageListView.ItemDoubleClick += imageListView_ItemDoubleClick;
        imageListView.SelectionChanged += imageListView_SelectionChanged;
        copyButton.Enabled = false;
        copyButton.Image = (Image)resources.GetObject(StringDecoder.el("]KQ|POF\u0011vR^XZ"));
        copyButton.Location = new Point(382, 6);
        copyButton.Name = StringDecoder.el("]KQ|POF");
        copyButton.Size = new Size(41, 39);
        copyButton.TabIndex = 25;
        this.toolTip.SetToolTip(copyButton, StringDecoder.el("|POF\u001FKWZ\u001FLZSZ\\KZ[\u001FlQ^O\u001FKP\u001FKWZ\u001F\\SVO]P^M["));
        copyButton.UseVisualStyleBackColor = true;
        copyButton.Click += copyButton_Click;
        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(576, 452);
        this.Controls.Add(copyButton);
        this.Controls.Add(deleteButton);
        this.Controls.Add(selectedTextBox);
        this.Controls.Add(refreshButton);
        this.Controls.Add(countLabel);
        this.Controls.Add(totalLabel);
        this.Controls.Add(selectedLabel);
        this.Controls.Add(viewButton);
        this.Controls.Add(uploadButton);
        this.Controls.Add(editButton);
        this.Controls.Add(imageListView);
        this.Font = new Font(StringDecoder.el("|^SV]MV"), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.Icon = (Icon)resources.GetObject(StringDecoder.el("\u001BKWVL\u0011v\\PQ"));
        this.MaximizeBox = false;
        this.MaximumSize = new Size(592, 490);
        this.MinimizeBox = false;
        this.MinimumSize = new Size(592, 490);
        this.Name = StringDecoder.el("x^SSZMF");
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringDecoder.el("x^SSZMF");
        this.Load += MainForm_Load;
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
