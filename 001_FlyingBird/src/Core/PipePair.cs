using Sharpex2D.Framework.Math;

namespace FlyingBird.Core
{
    /// <summary>
    /// A top and a bottom pipe, each with a 26-px cap; the open gap between the caps is GatewaySize
    /// and the bottom pipe reaches the bottom of the 480-px view.
    /// </summary>
    public class PipePair
    {
        public Vector2 Position { get; set; }
        public float GatewaySize { get; set; }
        public float TopPipeHeight { get; private set; }
        public bool AlreadyScored { get; set; }

        public float BottomPipeY
        {
            get { return TopPipeHeight + 26 + GatewaySize + 26; }
        }

        public float BottomPipeHeight
        {
            get { return 480 - BottomPipeY; }
        }

        public void SetTopPipe(float height)
        {
            TopPipeHeight = height;
        }
    }
}
