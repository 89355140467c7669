using System.Drawing;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Managers.Painters
{
    /// <summary>
    /// Paints an item by its inner painter, with a cue over the image when the item is not yet
    /// configured (an amber mark) or has errors (a red mark, and the message in the tooltip).
    /// </summary>
    public class StatusPainter : IPainter
    {
        private readonly IPainter inner;
        private readonly string errorMessage;

        public StatusPainter(IPainter inner) : this(inner, null)
        {
        }

        public StatusPainter(IPainter inner, string errorMessage)
        {
            this.inner = inner;
            this.errorMessage = errorMessage;
        }

        /// <summary>Marks the item as failing, with the message given to the constructor.</summary>
        public bool Error
        {
            set { StageError = value; }
        }

        /// <summary>Marks the item with a warning: the amber cue.</summary>
        public bool Warning
        {
            set { StageUnConfig = value; }
        }

        /// <summary>Whether a remote server runs the item.</summary>
        public bool RemoteServer { get; set; }

        public bool StageUnConfig { get; set; }

        public bool StageError { get; set; }

        public string ID
        {
            get { return inner.ID; }
        }

        public Image Image
        {
            get
            {
                Image image = inner.Image;
                if (image == null || !(StageError || StageUnConfig))
                {
                    return image;
                }
                var cued = new Bitmap(image);
                using (Graphics g = Graphics.FromImage(cued))
                {
                    int size = System.Math.Max(6, cued.Width / 3);
                    var mark = new Rectangle(cued.Width - size - 1, cued.Height - size - 1, size, size);
                    g.FillEllipse(StageError ? Brushes.Red : Brushes.Orange, mark);
                    g.DrawEllipse(Pens.White, mark);
                }
                return cued;
            }
        }

        public string Tooltip
        {
            get { return StageError && errorMessage != null ? errorMessage : inner.Tooltip; }
        }

        public string Label
        {
            get { return inner.Label; }
        }

        public string Folder
        {
            get { return inner.Folder; }
        }

        public Image FolderImage
        {
            get { return inner.FolderImage; }
        }

        public void Initialize(IModel model)
        {
            inner.Initialize(model);
        }

        public void Shutdown()
        {
            inner.Shutdown();
        }
    }
}
