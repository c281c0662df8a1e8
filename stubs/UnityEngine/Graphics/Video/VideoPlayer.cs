// Stand-in for Unity (UnityEngine.Video): no video is decoded; the player keeps its settings and runs its clip's
// clock on the player loop (unscaled time), raising loopPointReached when the clip ends, see README.md.
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        // Stand-in-only: a clip of the given length in seconds and frame rate (the asset is not read here).
        public VideoClip(string name, double length, double frameRate)
        {
            this.name = name;
            this.length = length;
            this.frameRate = frameRate;
        }

        public double length { get; }
        public double frameRate { get; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private bool _hooked;

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }

        // Without a clip there is nothing to play: length 0, so a started player ends at its next frame.
        public double length => clip != null ? clip.length : 0d;
        public float frameRate => clip != null ? (float)clip.frameRate : 0f;
        public double time { get; set; }

        public long frame
        {
            get => (long)Math.Floor(time * frameRate + 1e-6);
            set => time = frameRate > 0f ? value / (double)frameRate : 0d;
        }

        public void Play()
        {
            isPlaying = true;
            if (!_hooked)
            {
                _hooked = true;
                PlayerLoop.Update += Advance;
            }
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0d;
            Unhook();
        }

        private void Unhook()
        {
            if (_hooked)
            {
                _hooked = false;
                PlayerLoop.Update -= Advance;
            }
        }

        private void Advance()
        {
            if (this == null)
            {
                Unhook();
                return;
            }
            if (!isPlaying || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            time += Time.unscaledDeltaTime;
            double clipLength = length;
            if (time < clipLength)
            {
                return;
            }
            if (isLooping && clipLength > 0d)
            {
                time %= clipLength;
            }
            else
            {
                time = clipLength;
                isPlaying = false;
                Unhook();
            }
            loopPointReached?.Invoke(this);
        }
    }
}
