// Stand-in for UnityEngine.UserAuthorization: what the player may ask the user to allow.
namespace UnityEngine
{
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
}
