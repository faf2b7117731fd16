// Stand-in support (no library of its own): the app's private files folder, as Android's
// Context.FilesDir gives it on a phone. The settings file, the database and cached images live here.
// ALRONIA_APP_DIR chooses it; tests point it at a fresh folder.
namespace Stubs
{
    using System;
    using System.IO;

    public static class AppFolder
    {
        private static string _path;

        public static string Path
        {
            get
            {
                if (_path == null)
                {
                    _path = Environment.GetEnvironmentVariable("ALRONIA_APP_DIR")
                        ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlroNia");
                }
                Directory.CreateDirectory(_path);
                return _path;
            }
            set { _path = value; }
        }
    }
}
