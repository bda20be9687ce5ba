// Plain stand-in for UnityEngine's assets and renderers: a played clip is printed by name; art is blank.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and is made through Sprite.Create; here a
        /// sprite carries only its name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + (clip == null ? "none" : clip.name));
        }
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public int positionCount { get; set; }

        public void SetPositions(Vector3[] points)
        {
            positions = (Vector3[])points.Clone();
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}
