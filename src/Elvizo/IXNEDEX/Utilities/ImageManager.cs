using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using log4net;

namespace Elvizo.IXNEDEX.Utilities
{
    /// <summary>
    /// The program's images, by file name, from its images folder; each is read once.
    /// </summary>
    public static class ImageManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ImageManager));

        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        private static Icon appIcon;

        private static string PathOf(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", fileName);
        }

        /// <summary>The image of a file name, or null where the program has none.</summary>
        public static Image GetImage(string fileName)
        {
            Image image;
            if (!images.TryGetValue(fileName, out image))
            {
                string path = PathOf(fileName);
                if (File.Exists(path))
                {
                    image = Image.FromFile(path);
                }
                else
                {
                    log.WarnFormat("No image {0}", fileName);
                }
                images[fileName] = image;
            }
            return image;
        }

        /// <summary>The program's icon.</summary>
        public static Icon GetAppIcon()
        {
            return appIcon ?? (appIcon = new Icon(PathOf("app.ico")));
        }
    }
}
