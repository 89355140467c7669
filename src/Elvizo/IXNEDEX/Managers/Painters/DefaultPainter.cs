using System;
using System.Drawing;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.Managers.Painters
{
    /// <summary>
    /// A painter of a fixed icon, named by its file, with an optional label.
    /// </summary>
    public class DefaultPainter : IPainter
    {
        private readonly string imageFile;
        private readonly bool folder;

        public DefaultPainter(string imageFile) : this(imageFile, false, null)
        {
        }

        /// <param name="imageFile">The icon's file name, as ImageManager knows it.</param>
        /// <param name="folder">Whether the icon also stands for the item's folder.</param>
        /// <param name="label">The item's label.</param>
        public DefaultPainter(string imageFile, bool folder, string label)
        {
            this.imageFile = imageFile;
            this.folder = folder;
            Label = label;
            ID = Guid.NewGuid().ToString();
        }

        public string ID { get; private set; }

        public Image Image
        {
            get { return ImageManager.GetImage(imageFile); }
        }

        public string Tooltip
        {
            get { return Label; }
        }

        public string Label { get; private set; }

        public string Folder
        {
            get { return folder ? Label : null; }
        }

        public Image FolderImage
        {
            get { return folder ? Image : null; }
        }

        public void Initialize(IModel model)
        {
        }

        public void Shutdown()
        {
        }
    }
}
