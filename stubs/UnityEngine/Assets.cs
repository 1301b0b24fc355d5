// Stand-in for the Unity engine's assets and simple components (Sprite, AudioClip, AudioSource,
// Animator, TextMesh). Not the engine: missing art is a blank sprite of a given size, a sound is
// reported in the log instead of heard, and an Animator keeps the last trigger it was given.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;

        public void Play()
        {
            if (!mute && clip != null) Debug.Log("AudioSource " + gameObject.name + " plays " + clip.name);
        }
    }

    public class Animator : Component
    {
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
