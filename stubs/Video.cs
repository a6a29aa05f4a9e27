// Stand-in for UnityEngine.Video: keeps the time and whether it was told to play; shows nothing.
using System.Linq;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public double time;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        // Each frame, a playing video on an active object runs on by the frame's time.
        internal static void Advance()
        {
            foreach (VideoPlayer v in Object.FindObjectsOfType<VideoPlayer>().Where(v => v.isPlaying))
            {
                v.time += Time.deltaTime;
            }
        }
    }
}
