// Stand-in for URP's UnityEngine.Experimental.Rendering.Universal.Light2D (engine not available here): a data holder.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
