// Stand-in for the post-processing package's GraphicsUtils: it destroys the object through the
// engine stand-in.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
