// A stand-in for the Unity engine (not Unity): what a player would see or hear, printed a line each.
using System;

namespace UnityEngine {
    public class AudioClip : Object {
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() {
            // isPlaying stays true until Stop is called, since no clip length is kept; in Unity it
            // turns false once a non-looping clip has played out.
            isPlaying = true;
            Console.WriteLine(gameObject.name + ": sound " + clip?.name + " plays");
        }

        public void Stop() {
            if (isPlaying) {
                Console.WriteLine(gameObject.name + ": sound " + clip?.name + " stops");
            }
            isPlaying = false;
        }
    }

    public class Animation : Component {
        public void Play(string animation) {
            Show("plays " + animation);
        }

        public void CrossFade(string animation, float fadeLength = 0.3f) {
            Show("fades to " + animation);
        }

        public void PlayQueued(string animation) {
            Show("queues " + animation);
        }

        void Show(string what) {
            Console.WriteLine(gameObject.name + ": animation " + what);
        }
    }

    public class SpriteRenderer : Component {
        public Color color { get; set; }
    }

    public class TextMesh : Component {
        public Color color { get; set; }
    }

    public class ParticleSystem : Component {
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }
}
