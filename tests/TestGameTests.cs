/*
 * Checks that MainGame.OnInitialize returns a configuration on the GDI graphics manager after a
 * form is shown. A Forms timer closes the first open form, records that, and stops, letting the
 * call continue.
 */
using System.Windows.Forms;
using Sharpex2D.GameService;
using Sharpex2D.Rendering.GDI;
using Sharpex2DTestGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    public class TestGameTests
    {
        [Fact]
        public void OnInitializeShowsAndConfiguresTheGdiManager()
        {
            var boxClosed = false;
            var timer = new Timer {Interval = 200};
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    box.Close();
                    boxClosed = true;
                    timer.Stop();
                    // Returning after one form closes at most one per tick.
                    return;
                }
            };
            timer.Start();

            EngineConfiguration configuration = new MainGame().OnInitialize(new LaunchParameters());

            Assert.True(boxClosed);
            Assert.IsType<GDIGraphicsManager>(configuration.Graphics);
        }
    }
}
