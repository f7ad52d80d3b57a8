// Stand-in for Xamarin.Essentials: the phone's own services. The served package's
// netstandard build throws on every device call, so the app references this one, with the same
// namespace and member names. Stored data (secure storage, version tracking) lives in files
// under one data folder, set by the environment variable RENRAZO_PHONE_DATA, so a second start
// is no first launch. The browser and the share sheet print what they open or share; the camera
// and the gallery ask the console for a file path.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    static class PhoneData
    {
        public static string Folder(string name)
        {
            var root = Environment.GetEnvironmentVariable("RENRAZO_PHONE_DATA");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "renrazo-phone");
            var folder = Path.Combine(root, name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are kept as plain text files named by the escaped key, where Xamarin.Essentials
        /// on Android encrypts them with a key held in the Android keystore.
        /// </summary>
        static string PathOf(string key) => Path.Combine(PhoneData.Folder("secure-storage"), Uri.EscapeDataString(key));

        public static Task<string> GetAsync(string key) =>
            Task.FromResult(File.Exists(PathOf(key)) ? File.ReadAllText(PathOf(key)) : null);

        public static Task SetAsync(string key, string value)
        {
            File.WriteAllText(PathOf(key), value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            if (!File.Exists(PathOf(key)))
                return false;
            File.Delete(PathOf(key));
            return true;
        }
    }

    public static class AppInfo
    {
        public static string Name =>
            Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "";

        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(2) ?? "1.0";

        public static string BuildString => Assembly.GetEntryAssembly()?.GetName().Version?.Build.ToString() ?? "0";
    }

    public static class VersionTracking
    {
        static string VersionsFile => Path.Combine(PhoneData.Folder("version-tracking"), "versions");

        /// <summary>
        /// Each Track call is a launch: it is the first ever when no version was recorded before it.
        /// </summary>
        public static void Track()
        {
            // Only the latest version and build are kept, overwritten by each Track, whereas
            // Xamarin.Essentials keeps the history of every version and build launched.
            IsFirstLaunchEver = !File.Exists(VersionsFile);
            File.WriteAllText(VersionsFile, CurrentVersion + " " + CurrentBuild);
        }

        public static bool IsFirstLaunchEver { get; private set; }

        public static string CurrentVersion => AppInfo.VersionString;

        public static string CurrentBuild => AppInfo.BuildString;
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[browser] open {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title}: {request.Text ?? request.Uri}");
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareFileRequest request)
        {
            Console.WriteLine($"[share] {request.Title}: file {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// This stand-in is no Android device, so pages open their own URLs.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Unknown;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        /// <summary>
        /// Both calls report Granted at once without asking, where Xamarin.Essentials checks the
        /// platform permission and RequestAsync shows the system prompt to the user.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() => Ask("[camera] path of the photo taken (empty line cancels):");

        public static Task<FileResult> PickPhotoAsync() => Ask("[gallery] path of the file picked (empty line cancels):");

        static Task<FileResult> Ask(string prompt)
        {
            Console.WriteLine(prompt);
            var path = Console.ReadLine()?.Trim();
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileResult(path));
        }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => PhoneData.Folder("cache");
    }
}
