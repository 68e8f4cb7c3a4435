/*
 * Hosts the game loop. Each tick updates the comet background, the mouse particles and the active
 * scene, then copies the current settings into those effects, the sound volume and the window
 * mode. Rendering draws the same three layers in that order between Begin and Close, so the scene
 * lands on top. OnLoadContent registers the textures, font and sound under string keys that other
 * classes fetch from ContentStorage, builds the effects and scenes, and starts at the IntroScene.
 */
namespace SpaceDefender.Core
{
    using Sharpex2D;
    using Sharpex2D.Framework;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Game;
    using Sharpex2D.Framework.Media.Sound;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Rendering.Scene;
    using Sharpex2D.Framework.Surface;

    using SpaceDefender.Core.Config;
    using SpaceDefender.Core.Effects;
    using SpaceDefender.Core.Scenes;

    public class MainGame : Game
    {
        /// <summary>
        /// _settings is created in OnInitialize and must exist before OnLoadContent, which hands it
        /// to GameConfigScene.
        /// </summary>
        private GameSettings _settings;
        private Universe _universe;
        private MouseParticles _mouseParticles;
        /// <summary>
        /// Holds the window mode last applied. It starts false, so a windowed setting is not
        /// applied until fullscreen has been switched on and off again.
        /// </summary>
        private bool _lastScreenState;

        public override void OnTick(float elapsed)
        {
            _universe.Tick(elapsed);
            _mouseParticles.Tick(elapsed);
            SceneManager.Tick(elapsed);
            UpdateConfig();
        }

        public override void OnRendering(IRenderer renderer, float elapsed)
        {
            renderer.Begin();

            _universe.Render(renderer);
            _mouseParticles.Render(renderer);
            SceneManager.Render(renderer, elapsed);

            renderer.Close();
        }

        public override void OnInitialize()
        {
            _settings = new GameSettings();
        }

        public override void OnLoadContent()
        {
            var content = SGL.Components.Get<ContentStorage>();

            // These keys must match the ones read elsewhere, such as GameEnemy1 to GameEnemy3 and
            // GameProjectile1/2 in EnemyProvider, and GameHealth, GameShield and GameEnergy in
            // PlayerHud.
            content.Add("MainMenuScene_TitleTexture", Content.Load<DirectXTexture>("title.png"));
            content.Add("MainMenuScene_VersionHintFont", new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 11f }));

            content.Add("Universe_CometsTexture", Content.Load<DirectXTexture>("comets.png"));
            content.Add("MouseParticles_ParticleTexture", Content.Load<DirectXTexture>("mouseparticles.png"));

            content.Add("Destruction_ParticleTexture", Content.Load<DirectXTexture>("destructionparticle.png"));

            content.Add("GameHealth", Content.Load<DirectXTexture>("health.png"));
            content.Add("GameShield", Content.Load<DirectXTexture>("shield.png"));
            content.Add("GameEnergy", Content.Load<DirectXTexture>("energy.png"));
            content.Add("GameEquip", Content.Load<DirectXTexture>("equip.png"));
            content.Add("GamePlayer", Content.Load<DirectXTexture>("playership.png"));

            content.Add("GameEnemy1", Content.Load<DirectXTexture>("enemy1.png"));
            content.Add("GameEnemy2", Content.Load<DirectXTexture>("enemy2.png"));
            content.Add("GameEnemy3", Content.Load<DirectXTexture>("enemy3.png"));

            content.Add("GameProjectile1", Content.Load<DirectXTexture>("projectile1.png"));
            content.Add("GameProjectile2", Content.Load<DirectXTexture>("projectile2.png"));
            content.Add("GameMinion1", Content.Load<DirectXTexture>("minion1.png"));

            content.Add("ButtonClick", Content.Load<Sound>("click.wav"));

            _universe = new Universe();
            _mouseParticles = new MouseParticles();

            // GameScene is registered here, and EnemyProvider looks it up through the
            // SceneManager.
            SceneManager.AddScene(new MainMenuScene());
            SceneManager.AddScene(new IntroScene());
            SceneManager.AddScene(new DifficultyScene());
            SceneManager.AddScene(new GameConfigScene(_settings));
            SceneManager.AddScene(new LevelScene());
            SceneManager.AddScene(new GameScene());

            SceneManager.SetScene(SceneManager.Get<IntroScene>());
        }

        public override void OnUnload()
        {

        }

        public override void OnClose()
        {

        }

        public void UpdateConfig()
        {
            _mouseParticles.IsEnabled = _settings.IsMouseParticlesEnabled;
            _universe.IsEnabled = _settings.IsBackgroundCometsEnabled;
            SoundManager.Volume = _settings.OverallVolume;
            // Settings are reapplied every tick, but the window style only changes when the
            // fullscreen flag differs from the last applied state. Fullscreen turns on display
            // scaling with a borderless window, and windowed mode turns scaling off and uses a
            // resizable frame.
            if (_lastScreenState != _settings.IsFullscreen)
            {
                if (_settings.IsFullscreen)
                {
                    SGL.Components.Get<GraphicsDevice>().DisplayMode.Scaling = true;
                    SGL.Components.Get<RenderTarget>().SurfaceControl.SetWindowStyle(SurfaceStyle.None);
                }
                else
                {
                    SGL.Components.Get<GraphicsDevice>().DisplayMode.Scaling = false;
                    SGL.Components.Get<RenderTarget>().SurfaceControl.SetWindowStyle(SurfaceStyle.NormalResizeable);
                }
                _lastScreenState = _settings.IsFullscreen;
            }
        }
    }
}
