// Stand-in for Unity's UI package (UnityEngine.UI): a RawImage keeps its texture.
namespace UnityEngine.UI
{
    public class RawImage : Component
    {
        public Texture texture;
    }
}
