/*
 * Wraps the serialized VideoPlayer for the intro: Awake rewinds it to frame zero and releases its
 * target render texture, and Remove rewinds again before destroying the whole GameObject.
 */
using UnityEngine;
using UnityEngine.Video;

namespace RALVALOR.Game.UI.CutScenes.Intro
{
    public class IntroCutScenePlayer : MonoBehaviour
    {
        [SerializeField] private VideoPlayer videoPlayer;

        public VideoPlayer VideoPlayer => videoPlayer;

        private void Awake()
        {
            VideoPlayer.frame = 0; // reset to 0
            VideoPlayer.targetTexture.Release();
        }

        public void PlayVideo()
        {
            VideoPlayer.Play();
        }

        public void Remove()
        {
            VideoPlayer.frame = 0; // reset to 0
            Destroy(gameObject);
        }
    }
}
