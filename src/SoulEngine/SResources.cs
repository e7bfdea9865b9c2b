using UnityEngine;

namespace SoulEngine
{
    public enum LoadType
    {
        Resources,
        AssetBundle
    }

    public static class SResources
    {
        /// <summary>
        /// No asset bundle is built for this game, so both load types read the Resources folders.
        /// </summary>
        public static Object Load(string path, LoadType loadType = LoadType.Resources)
        {
            return Resources.Load(path);
        }
    }

    public static class SAssetBundleManager
    {
        public static string AssetBundlePath;

        public static void SetAssetBundlePath(string path)
        {
            AssetBundlePath = path;
        }
    }

    public static class SPathTools
    {
        /// <summary>
        /// The platform's folder under StreamingAssets: "Alone" for a standalone build.
        /// </summary>
        public static string GetPlatformStreamingAssetsPathDataPath()
        {
            return Application.streamingAssetsPath + "/Alone";
        }

        /// <summary>
        /// Swaps the last folder named oldName in path for newName.
        /// </summary>
        public static string GetChangePath(string path, string oldName, string newName)
        {
            int index = path.LastIndexOf(oldName);
            return index < 0 ? path : path.Substring(0, index) + newName + path.Substring(index + oldName.Length);
        }
    }

    public static class Log
    {
        public static void Error(string message)
        {
            Debug.LogError(message);
        }
    }

    public class SSoundManager : MonoBehaviour
    {
        private AudioSource audioSource;

        public static void PlaySound(string path)
        {
            SSoundManager manager = UnitySingleton<SSoundManager>.Instance;
            if (manager.audioSource == null)
            {
                manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
            }
            manager.audioSource.PlayOneShot(SResources.Load(path) as AudioClip);
        }
    }
}
