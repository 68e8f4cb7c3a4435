// Stand-in for the Sharpex2D engine's static content store of the older API, which FlyingBird
// uses. It is compiled into FlyingBird only: SpaceDefender imports the newer Content.Storage beside it.
namespace Sharpex2D.Framework.Content
{
    /// <summary>
    /// Keeps its items in the engine's ContentStorage component.
    /// </summary>
    public static class ContentStorage
    {
        public static void Add(string name, object item)
        {
            SGL.Components.Get<Storage.ContentStorage>().Add(name, item);
        }

        public static object GetContent(string name)
        {
            return SGL.Components.Get<Storage.ContentStorage>().GetContent(name);
        }
    }
}
