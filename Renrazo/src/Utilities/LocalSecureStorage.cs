/*
 * Keeps the login and the user as JSON strings in Xamarin.Essentials SecureStorage under two fixed
 * keys, so they survive restarts of the app. Passing null to a setter removes the key instead of
 * storing anything.
 */
using System.Threading.Tasks;
using Renrazo.Entities;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Renrazo.Utilities
{
    /// <summary>
    /// The login and the user kept in the phone's secure storage between starts.
    /// </summary>
    public static class LocalSecureStorage
    {
        private const string LoginDataKey = "login_data";
        private const string UserDataKey = "user_data";

        public static void SetLoginData(LoginEntity login) => Set(LoginDataKey, login);

        public static void SetUserData(UserEntity user) => Set(UserDataKey, user);

        public static async Task<UserEntity> GetUserData()
        {
            var json = await SecureStorage.GetAsync(UserDataKey);
            // GetAsync gives null for a key that was never set or was removed, and that comes back
            // as a null user rather than an empty one.
            return json == null ? null : JsonConvert.DeserializeObject<UserEntity>(json);
        }

        public static void RemoveLoginData() => SecureStorage.Remove(LoginDataKey);

        public static void RemoveUserData() => SecureStorage.Remove(UserDataKey);

        private static void Set(string key, object value)
        {
            if (value == null)
                SecureStorage.Remove(key);
            else
                SecureStorage.SetAsync(key, JsonConvert.SerializeObject(value));
        }
    }
}
