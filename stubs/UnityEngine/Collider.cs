// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, AudioSource): a box that
// gates taps and fires OnTriggerEnter when it starts to overlap another; a sound source that only
// keeps its play state.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
