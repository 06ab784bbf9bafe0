// Stand-in for the ad service (BADManager): no ads are loaded here.
namespace PriveLio
{
    public static partial class Context
    {
        /// <summary>
        /// The ad service; with no ads loaded there is nothing to destroy.
        /// </summary>
        public static class BADManager
        {
            public static void DestroyAdManager()
            {
            }
        }
    }
}
