// Stands in for Unity's AudioSource: there is no speaker here, so Play writes a line naming the
// sound's object.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float level = 1f;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0f, 1f); }
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Sound: " + gameObject.name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
