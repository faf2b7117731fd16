/*
 * Resolves a Resource to a local file path, using the resource's Id as the file name in
 * LocalStorage. If a file with that name already exists, its path is returned. Otherwise the image
 * is fetched from RemoteUrl, written to a new file, and that file's path is returned. An existing
 * file is never compared with the remote copy, so a changed image under the same Id keeps the old
 * file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl.Http;
using ModernHttpClient;
using PCLStorage;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;
using AlroNia.Core.Web;

namespace AlroNia.Core.Managers
{
    public class ImageCache
    {
        readonly RepositoriesContainer _repositoriesContainer;
        readonly OAuth2WebClient _webClient;

        public ImageCache(OAuth2WebClient webClient, RepositoriesContainer repositoriesContainer)
        {
            _webClient = webClient;
            _repositoriesContainer = repositoriesContainer;
        }

        public async Task<string> GetImageFilePathFromCacheOrDownload(Resource resource)
        {
            string result = string.Empty;

            var existingFile = await FileSystem.Current.LocalStorage.CheckExistsAsync(resource.Id);

            if (existingFile.HasFlag(ExistenceCheckResult.FileExists))
            {
                var loadedFile = await FileSystem.Current.LocalStorage.GetFileAsync(resource.Id);
                result = loadedFile.Path;
            }
            else
            {
                // The download runs before the file is created, so a failed download throws and
                // leaves no empty file behind.
                var bytes = await downloadImageWithUrl(resource.RemoteUrl);

                // ReplaceExisting overwrites a file created between the existence check and this
                // line, for example by a concurrent call for the same Id.
                var newFile = await FileSystem.Current.LocalStorage.CreateFileAsync(resource.Id, CreationCollisionOption.ReplaceExisting);
                using (var stream = await newFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    await stream.WriteAsync(bytes, 0, bytes.Length);
                }

                result = newFile.Path;
            }

            return result;
        }

        public async Task CleanTheCache()
        {
        }

        async Task<byte[]> downloadImageWithUrl(string url)
        {
            try
            {
                // Each download builds a new HttpClient on ModernHttpClient's native message
                // handler.
                var httpClient = new HttpClient(new NativeMessageHandler());
                return await httpClient.GetByteArrayAsync(url).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
