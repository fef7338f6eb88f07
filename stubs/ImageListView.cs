// Replacement for the ImageListView gallery control (Manina.Windows.Forms), which NuGet doesn't serve here.
// Only the members that MainForm.cs uses: a scrolling grid of thumbnails with their names, one item selected
// at a time by a click. Columns, panes, check boxes, ratings, the persistent cache, embedded thumbnails and
// rotation are not there: their properties are kept as plain properties.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Manina.Windows.Forms
{
    public enum UseEmbeddedThumbnails { Auto }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(ImageListViewItem item)
        {
            Item = item;
        }

        public ImageListViewItem Item { get; private set; }
    }

    public class ImageListViewItem
    {
        internal Image thumbnail;
        internal bool thumbnailTried;

        public ImageListViewItem(string fileName)
        {
            FileName = fileName;
            Text = Path.GetFileName(fileName);
            Enabled = true;
        }

        public string FileName { get; private set; }
        public string Text { get; private set; }
        public bool Enabled { get; set; }
    }

    public class ImageListViewItemCollection
    {
        private readonly List<ImageListViewItem> items = new List<ImageListViewItem>();
        private readonly ImageListView owner;

        internal ImageListViewItemCollection(ImageListView owner)
        {
            this.owner = owner;
        }

        public int Count { get { return items.Count; } }
        public ImageListViewItem this[int index] { get { return items[index]; } }

        public void Add(string fileName)
        {
            items.Add(new ImageListViewItem(fileName));
            owner.UpdateGrid();
        }

        public void Clear()
        {
            items.Clear();
            owner.Select(null);
            owner.UpdateGrid();
        }
    }

    public static class ImageListViewRenderers
    {
        public class DefaultRenderer
        {
            public void DrawItem(Graphics g, ImageListView owner, ImageListViewItem item, Rectangle bounds, bool selected)
            {
                Rectangle imageBounds = new Rectangle(bounds.X + 4, bounds.Y + 4, bounds.Width - 8, ImageListView.ThumbnailSize.Height);
                Rectangle textBounds = new Rectangle(bounds.X, imageBounds.Bottom, bounds.Width, bounds.Bottom - imageBounds.Bottom);
                if (selected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, bounds);
                }
                Image image = item.thumbnail ?? (item.thumbnailTried ? owner.ErrorImage : owner.DefaultImage);
                if (image != null)
                {
                    Point location = new Point(imageBounds.X + (imageBounds.Width - image.Width) / 2, imageBounds.Y + (imageBounds.Height - image.Height) / 2);
                    if (item.Enabled)
                    {
                        g.DrawImage(image, location.X, location.Y, image.Width, image.Height);
                    } else
                    {
                        ControlPaint.DrawImageDisabled(g, image, location.X, location.Y, owner.BackColor);
                    }
                }
                Color textColor = !item.Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : owner.ForeColor;
                TextRenderer.DrawText(g, item.Text, owner.Font, textBounds, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }

    public class ImageListView : ScrollableControl
    {
        /// <summary>
        /// Fixed at 96 by 96 here, while the library's ImageListView exposes ThumbnailSize as a
        /// settable property.
        /// </summary>
        internal static readonly Size ThumbnailSize = new Size(96, 96);
        private static readonly Size CellSize = new Size(ThumbnailSize.Width + 8, ThumbnailSize.Height + 28);
        private readonly List<ImageListViewItem> selectedItems = new List<ImageListViewItem>();
        private ImageListViewRenderers.DefaultRenderer renderer = new ImageListViewRenderers.DefaultRenderer();

        public ImageListView()
        {
            Items = new ImageListViewItemCollection(this);
            SelectedItems = selectedItems.AsReadOnly();
            AutoScroll = true;
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
        }

        public event EventHandler SelectionChanged;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemClickEventArgs> ItemDoubleClick;

        public ImageListViewItemCollection Items { get; private set; }
        public IList<ImageListViewItem> SelectedItems { get; private set; }
        public Image DefaultImage { get; set; }
        public Image ErrorImage { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool MultiSelect { get; set; }
        public bool AllowCheckBoxClick { get; set; }
        public bool AllowColumnClick { get; set; }
        public bool AllowColumnResize { get; set; }
        public bool AllowDuplicateFileNames { get; set; }
        public bool AllowPaneResize { get; set; }
        public bool AutoRotateThumbnails { get; set; }
        public Font ColumnHeaderFont { get; set; }
        public Font GroupHeaderFont { get; set; }
        public Image EmptyRatingImage { get; set; }
        public string PersistentCacheFile { get; set; }
        public long PersistentCacheSize { get; set; }
        public UseEmbeddedThumbnails UseEmbeddedThumbnails { get; set; }

        private int Columns { get { return Math.Max(1, ClientSize.Width / CellSize.Width); } }

        public void EnableAll()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Enabled = true;
            }
            Invalidate();
        }

        public void SetRenderer(ImageListViewRenderers.DefaultRenderer renderer)
        {
            this.renderer = renderer;
            Invalidate();
        }

        internal void UpdateGrid()
        {
            AutoScrollMinSize = new Size(0, (Items.Count + Columns - 1) / Columns * CellSize.Height);
            Invalidate();
        }

        internal void Select(ImageListViewItem item)
        {
            if ((selectedItems.Count > 0 ? selectedItems[0] : null) == item)
            {
                return;
            }
            selectedItems.Clear();
            if (item != null)
            {
                selectedItems.Add(item);
            }
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private Rectangle GetItemBounds(int index)
        {
            return new Rectangle(index % Columns * CellSize.Width + AutoScrollPosition.X, index / Columns * CellSize.Height + AutoScrollPosition.Y, CellSize.Width, CellSize.Height);
        }

        private ImageListViewItem GetItemAt(Point location)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetItemBounds(i).Contains(location) && Items[i].Enabled)
                {
                    return Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Decodes every file not yet tried on the UI thread in one pass, queued from OnPaint
        /// through BeginInvoke, whereas the library's control builds its thumbnails on background
        /// threads.
        /// </summary>
        private void LoadThumbnails()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                ImageListViewItem item = Items[i];
                if (item.thumbnailTried)
                {
                    continue;
                }
                item.thumbnailTried = true;
                try
                {
                    using (Image image = Image.FromFile(item.FileName))
                    {
                        float scale = Math.Min(1f, Math.Min((float)ThumbnailSize.Width / image.Width, (float)ThumbnailSize.Height / image.Height));
                        item.thumbnail = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                    }
                } catch (Exception)
                {
                    // not a picture: the item keeps ErrorImage
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool waiting = false;
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle bounds = GetItemBounds(i);
                if (bounds.IntersectsWith(e.ClipRectangle))
                {
                    renderer.DrawItem(e.Graphics, this, Items[i], bounds, selectedItems.Contains(Items[i]));
                }
                waiting |= !Items[i].thumbnailTried;
            }
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            if (waiting)
            {
                BeginInvoke(new MethodInvoker(LoadThumbnails));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateGrid();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ImageListViewItem item = GetItemAt(e.Location);
            if (item != null)
            {
                Select(item);
                ItemClick?.Invoke(this, new ItemClickEventArgs(item));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ImageListViewItem item = GetItemAt(e.Location);
            if (item != null)
            {
                ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(item));
            }
        }
    }
}
