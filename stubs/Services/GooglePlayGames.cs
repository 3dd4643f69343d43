// Stand-in for Google Play Games (GooglePlayGames): Activate would make Play Games the Social
// platform; here the Social stand-in in stubs/UnityEngine already is the local platform.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        /// <summary>
        /// Empty here; the real Activate makes Play Games the Social platform.
        /// </summary>
        public static void Activate()
        {
        }
    }
}
