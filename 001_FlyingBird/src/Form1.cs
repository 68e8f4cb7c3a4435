/*
 * Hosts the game window. Once the form is first shown, it initializes the Sharpex2D engine with
 * the FlyingBird game and runs it with wave-sound media and either a DirectX or a GDI renderer,
 * chosen by Program.GDI.
 */
using System;
using System.Windows.Forms;
using FlyingBird.Core;
using Sharpex2D;
using Sharpex2D.Framework.Media;
using Sharpex2D.Framework.Media.Sound.Wave;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;
using Sharpex2D.Framework.Rendering.GDI;

namespace FlyingBird
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after the window is displayed, so the engine starts with the form already on
        /// screen.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            SGL.Initialize(SGLInitializer.Default(new FlyingBird.Core.FlyingBird()));
            if (!Program.GDI)
                SGL.Run(new DirectXRenderer(), new MediaInitializer(new WaveSoundInitializer()));
            else
            {
                SGL.Run(new GdiRenderer(), new MediaInitializer(new WaveSoundInitializer()));
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }
    }
}
