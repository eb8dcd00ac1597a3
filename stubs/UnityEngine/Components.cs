// A plain stand-in for the Unity engine (the host), not Unity's code: colliders, the character
// controller, rendering and sound state, UI and scene loading. Nothing is drawn or played.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// The stand-in's own: the box, centred on the position, that contacts are found with.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
    }

    /// <summary>
    /// Moves its transform; the floor is y = 0.
    /// </summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 end = transform.position + motion;
            isGrounded = end.y < 0;
            if (isGrounded)
            {
                end.y = 0;
            }
            transform.position = end;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame: every object leaves and the scene is built again.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
