// Stand-in for UnityEngine.Video: keeps the time and whether it was told to play; shows nothing.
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
    }
}
