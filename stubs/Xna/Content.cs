// Stand-in for the XNA framework's content pipeline (see README.md): an asset is found as
// <program folder>/<RootDirectory>/<name>.xnb; what it holds is not read (the renderer and the audio
// device are plain stand-ins), so a blank file serves.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        public string RootDirectory { get; set; } = "";

        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory,
                assetName.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar) + ".xnb");
            if (!File.Exists(path))
                throw new ContentLoadException("Asset not found: " + path);
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
