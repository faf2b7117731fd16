// Stands in for PCLStorage: the app's local storage folder, on System.IO, rooted at the app's
// folder (Stubs.AppFolder.Path).
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists
    }

    public enum CreationCollisionOption
    {
        ReplaceExisting
    }

    public enum FileAccess
    {
        ReadAndWrite
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public LocalFolder LocalStorage
        {
            get { return new LocalFolder(Stubs.AppFolder.Path); }
        }
    }

    public class LocalFolder
    {
        private readonly string _path;

        public LocalFolder(string path)
        {
            _path = path;
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            // A folder of that name gives NotFound here, where PCLStorage answers FolderExists.
            return Task.FromResult(File.Exists(Path.Combine(_path, name)) ? ExistenceCheckResult.FileExists : ExistenceCheckResult.NotFound);
        }

        public Task<LocalFile> GetFileAsync(string name)
        {
            var path = Path.Combine(_path, name);
            // A missing file throws here at the call itself, not through the returned task as in
            // PCLStorage's async GetFileAsync.
            if (!File.Exists(path))
                throw new FileNotFoundException("No file " + name, path);
            return Task.FromResult(new LocalFile(path));
        }

        /// <summary>Creates an empty file, replacing one of the same name.</summary>
        public Task<LocalFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Path.Combine(_path, desiredName);
            File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult(new LocalFile(path));
        }
    }

    public class LocalFile
    {
        public LocalFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            return Task.FromResult<Stream>(new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite));
        }
    }
}
