// Stand-in for Firebase (FirebaseApp) and Firebase Storage: no network. A gs://bucket/path reference
// maps to the file <folder>/path, where the folder is named by the environment variable
// FIREBASE_STORAGE_DIR; GetDownloadUrlAsync gives its file URI, or a faulted task when it is missing.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Always Available at once here, unlike Firebase, which first checks and may repair
            // device dependencies.
            return Task.FromResult(DependencyStatus.Available);
        }
    }

    public class StorageException : Exception
    {
        public StorageException(string message) : base(message) { }
    }
}

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        public const string FolderSetting = "FIREBASE_STORAGE_DIR";

        /// <summary>
        /// A new object each get here; Firebase returns one shared instance.
        /// </summary>
        public static FirebaseStorage DefaultInstance { get { return new FirebaseStorage(); } }

        public StorageReference GetReferenceFromUrl(string fullUrl)
        {
            Uri uri = new Uri(fullUrl);
            if (uri.Scheme != "gs") throw new ArgumentException("Not a gs:// url: " + fullUrl);
            return new StorageReference(Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
        }
    }

    public class StorageReference
    {
        public string Path { get; private set; }

        internal StorageReference(string path) { Path = path; }

        public Task<Uri> GetDownloadUrlAsync()
        {
            string folder = Environment.GetEnvironmentVariable(FirebaseStorage.FolderSetting);
            if (string.IsNullOrEmpty(folder))
                return Task.FromException<Uri>(new StorageException(FirebaseStorage.FolderSetting + " is not set"));
            string file = System.IO.Path.GetFullPath(System.IO.Path.Combine(folder, Path));
            if (!File.Exists(file))
                return Task.FromException<Uri>(new StorageException("Object does not exist at location: " + Path));
            return Task.FromResult(new Uri(file));
        }
    }
}
