/*
 * Reads the Firebase instance ID token, polling it up to MaxTokenRetries times and stopping at the
 * first non-empty value.
 */
using Firebase.Iid;
using Alvonia.TortaNiaMobile.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.FirebaseTokenManager))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class FirebaseTokenManager: IFirebaseTokenManager
    {
        private const int MaxTokenRetries = 10;

        public string GetFirebaseToken()
        {
            return GenerateToken();
        }

        private string GenerateToken()
        {
            string pushNotificationToken = string.Empty;
            // The attempts run back to back with no delay; if all ten fail, the last value read is
            // returned, which may be null or empty.
            for (int i = 0; i < MaxTokenRetries; i++)
            {
                pushNotificationToken = FirebaseInstanceId.Instance.Token;
                if (!string.IsNullOrEmpty(pushNotificationToken))
                {
                    break;
                }
            }
            return pushNotificationToken;
        }
    }
}
