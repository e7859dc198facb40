/*
 * A small Windows Forms paddle game in which a white block climbs and falls inside a black window
 * while the player slides a paddle along the bottom with a horizontal scroll bar. The button
 * enables the falling timer. The falling handler catches the block on the paddle, derives a
 * sideways deviation from where it landed, and starts the climbing, scoring and speed-up timers.
 * The climbing handler lifts the block to the top edge and then hands control back to falling with
 * sideways drift on. All motion state sits in static fields of Module1, shared by every timer
 * handler. A miss stops all timers, resets speed, position and score, shows a message and brings
 * the button back.
 */
namespace Gravity
{
    using System;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Shared game state read and written by all the timer handlers of Form1; it lives for the
    /// whole process and is only reset in part on a catch or a miss.
    /// </summary>
    internal sealed class Module1 {
        /// <summary>
        /// Horizontal pixels per tick, subtracted from block.Left, so a positive value moves the
        /// block left; it is recomputed on every climbing and falling tick.
        /// </summary>
        public static int deviationdegree;
        /// <summary>
        /// Vertical pixels moved per 10 ms tick; limiter raises it by 1 every five seconds and a
        /// miss puts it back to 5.
        /// </summary>
        public static int speed = 5;
        public static bool audessusraquette = true;
        /// <summary>
        /// Paddle centre minus block centre at the catch, divided by the sum of their half widths,
        /// so it always lies strictly between -1 and 1.
        /// </summary>
        public static decimal deviation;
        public static decimal randomnumber = decimal.Zero;
        /// <summary>
        /// Counts climbing ticks whose rounded horizontal step was zero; while it is above zero,
        /// falling ticks drift left or right at random.
        /// </summary>
        public static int straightclimbs = 0;
        public static decimal time = decimal.Zero;
        /// <summary>
        /// Set once the block has touched a wall during the current flight; it then negates every
        /// later step until the next catch clears it.
        /// </summary>
        public static bool rebondgauche = false;
        public static bool rebonddroite = false;
        /// <summary>
        /// False for the first straight drop after Start or a miss, true after the block has
        /// reached the top at least once.
        /// </summary>
        public static bool fallingwithdeviation = false;
    }

    public class Form1 : Form {
        private IContainer components; // Required by the Windows Form Designer

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread; Application.Run blocks
        /// until the form closes.
        /// </summary>
        [STAThread]
        public static void Main() {
            Application.Run(new Form1());
        }

        public Form1() {
            InitializeComponent();
        }

        /// <summary>
        /// The three game timers and Timer1 are created with the components container, so disposing
        /// it stops and releases them.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Propriétés
        private Label _img;

        internal virtual Label img {
            get {
                return _img;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _img = value;
            }
        }

        private Button _Button1;

        /// <summary>
        /// This setter, like those of raquette, Timer1, Label1, slider and the timers, unhooks the
        /// handler from the old control before hooking the new one, so reassigning a control never
        /// leaves a duplicate or stale subscription.
        /// </summary>
        internal virtual Button Button1 {
            get {
                return _Button1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_Button1 != null) {
                    _Button1.Click -= Button1_Click;
                }
                _Button1 = value;
                if (_Button1 != null) {
                    _Button1.Click += Button1_Click;
                }
            }
        }

        private PictureBox _raquette;

        internal virtual PictureBox raquette {
            get {
                return _raquette;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_raquette != null) {
                    _raquette.Click -= raquette_Click;
                }
                _raquette = value;
                if (_raquette != null) {
                    _raquette.Click += raquette_Click;
                }
            }
        }

        private PictureBox _block;

        internal virtual PictureBox block {
            get {
                return _block;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _block = value;
            }
        }

        private Label _Label5;

        internal virtual Label Label5 {
            get {
                return _Label5;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _Label5 = value;
            }
        }

        private Timer _Timer1;

        internal virtual Timer Timer1 {
            get {
                return _Timer1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_Timer1 != null) {
                    _Timer1.Tick -= Timer1_Tick;
                }
                _Timer1 = value;
                if (_Timer1 != null) {
                    _Timer1.Tick += Timer1_Tick;
                }
            }
        }

        private Label _Label4;

        internal virtual Label Label4 {
            get {
                return _Label4;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _Label4 = value;
            }
        }

        private Label _Label3;

        internal virtual Label Label3 {
            get {
                return _Label3;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _Label3 = value;
            }
        }

        private Label _Label2;

        internal virtual Label Label2 {
            get {
                return _Label2;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
              _Label2 = value;
            }
        }

        private Label _Label1;

        internal virtual Label Label1 {
            get {
                return _Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_Label1 != null) {
                    _Label1.Click -= Label1_Click;
                }
                _Label1 = value;
                if (_Label1 != null) {
                    _Label1.Click += Label1_Click;
                }
            }
        }

        private HScrollBar _slider;

        internal virtual HScrollBar slider {
            get {
                return _slider;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_slider != null) {
                    _slider.ValueChanged -= slider_ValueChanged;
                }
                _slider = value;
                if (_slider != null) {
                    _slider.ValueChanged += slider_ValueChanged;
                }
            }
        }

        private Timer _limiter;

        internal virtual Timer limiter {
            get {
                return _limiter;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_limiter != null) {
                    _limiter.Tick -= limiter_Tick;
                }
                _limiter = value;
                if (_limiter != null) {
                    _limiter.Tick += limiter_Tick;
                }
            }
        }

        private Timer _climbing;

        internal virtual Timer climbing {
            get {
                return _climbing;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_climbing != null) {
                    _climbing.Tick -= climbing_Tick;
                }
                _climbing = value;
                if (_climbing != null) {
                    _climbing.Tick += climbing_Tick;
                }
            }
        }

        private Timer _falling;

        internal virtual Timer falling {
            get {
                return _falling;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_falling != null) {
                    _falling.Tick -= falling_Tick;
                }
                _falling = value;
                if (_falling != null) {
                    _falling.Tick += falling_Tick;
                }
            }
        }
        #endregion Propriétés

        /// <summary>
        /// The property setters wire the event handlers as each control is assigned here. The
        /// slider range 1 to 522 maps straight onto the paddle's Left, and its starting value 257
        /// matches the paddle's starting Left. The falling and climbing timers tick every 10 ms,
        /// and limiter every 5000 ms. Timer1 keeps the Windows Forms default of 100 ms, so each
        /// tick adds 1 to the score. No timer is enabled at start.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent() {
            components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            slider = new HScrollBar();
            falling = new Timer(components);
            climbing = new Timer(components);
            limiter = new Timer(components);
            Label1 = new Label();
            Label2 = new Label();
            Label3 = new Label();
            Label4 = new Label();
            Timer1 = new Timer(components);
            Label5 = new Label();
            block = new PictureBox();
            raquette = new PictureBox();
            Button1 = new Button();
            img = new Label();
            SuspendLayout();
            //
            // slider
            //
            slider.Location = new Point(1, 237);
            slider.Maximum = 522;
            slider.Minimum = 1;
            slider.Name = "slider";
            slider.Size = new Size(576, 19);
            slider.TabIndex = 1;
            slider.Value = 257;
            //
            // falling
            //
            falling.Interval = 10;
            //
            // climbing
            //
            climbing.Interval = 10;
            //
            // limiter
            //
            limiter.Interval = 5000;
            //
            // Label1
            //
            Label1.Location = new Point(56, 96);
            Label1.Name = "Label1";
            Label1.Size = new Size(88, 24);
            Label1.TabIndex = 3;
            Label1.Text = "0";
            Label1.TextAlign = ContentAlignment.MiddleCenter;
            Label1.Visible = false;
            //
            // Label2
            //
            Label2.Location = new Point(288, 96);
            Label2.Name = "Label2";
            Label2.Size = new Size(96, 24);
            Label2.TabIndex = 4;
            Label2.Text = "5";
            Label2.TextAlign = ContentAlignment.MiddleCenter;
            Label2.Visible = false;
            //
            // Label3
            //
            Label3.Location = new Point(152, 136);
            Label3.Name = "Label3";
            Label3.Size = new Size(120, 24);
            Label3.TabIndex = 5;
            Label3.Text = "Label3";
            Label3.Visible = false;
            //
            // Label4
            //
            Label4.ForeColor = Color.White;
            Label4.Location = new Point(241, 224);
            Label4.Name = "Label4";
            Label4.Size = new Size(96, 24);
            Label4.TabIndex = 6;
            Label4.Text = "0";
            Label4.TextAlign = ContentAlignment.TopCenter;
            //
            // Label5
            //
            Label5.Location = new Point(0, 224);
            Label5.Name = "Label5";
            Label5.Size = new Size(576, 48);
            Label5.TabIndex = 7;
            //
            // block
            //
            block.BackColor = Color.White;
            block.Location = new Point(281, 8);
            block.Name = "block";
            block.Size = new Size(16, 16);
            block.TabIndex = 8;
            block.TabStop = false;
            //
            // raquette
            //
            raquette.BackColor = Color.White;
            raquette.Location = new Point(257, 208);
            raquette.Name = "raquette";
            raquette.Size = new Size(64, 16);
            raquette.TabIndex = 9;
            raquette.TabStop = false;
            //
            // Button1
            //
            Button1.BackColor = Color.LightGray;
            Button1.FlatStyle = FlatStyle.System;
            Button1.Location = new Point(252, 24);
            Button1.Name = "Button1";
            Button1.TabIndex = 10;
            Button1.Text = "Start";
            //
            // img
            //
            img.ForeColor = SystemColors.ActiveCaptionText;
            img.Location = new Point(0, 0);
            img.Name = "img";
            img.Size = new Size(88, 16);
            img.TabIndex = 11;
            img.Text = "By Jorin Vasket";
            //
            // Form1
            //
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = Color.Black;
            ClientSize = new Size(578, 264);
            Controls.Add(slider);
            Controls.Add(Label4);
            Controls.Add(img);
            Controls.Add(Button1);
            Controls.Add(raquette);
            Controls.Add(Label5);
            Controls.Add(Label3);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Controls.Add(block);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Crazy pong";
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs every 10 ms while the block moves down: it either catches the block on the paddle
        /// and switches to climbing, or moves it down one step, or detects a miss once it has left
        /// the window.
        /// </summary>
        private void falling_Tick(object sender, EventArgs e) {
            // True only while the block's bottom edge is at or above the paddle's top edge, so a
            // block already past the paddle can never be caught.
            if ((block.Top + block.Height) <= raquette.Top) {
                Module1.audessusraquette = true;
            } else {
                Module1.audessusraquette = false;
            }
            // A catch needs the next step to cross the paddle's top edge and the block to overlap
            // the paddle sideways; with widths 16 and 64 that means block.Left between
            // raquette.Left - 15 and raquette.Left + 63.
            if (Module1.audessusraquette && block.Top + Module1.speed > raquette.Top - block.Height && block.Left > raquette.Left - block.Width && block.Left < raquette.Left + raquette.Width) {
                // The block is snapped onto the paddle so the climb starts from the same height
                // whatever the current speed.
                block.Top = raquette.Top - block.Height;
                falling.Enabled = false;
                Module1.straightclimbs = 0;
                Timer1.Enabled = true;
                climbing.Enabled = true;
                limiter.Enabled = true;
                Module1.audessusraquette = false;
                // The bounce flags are cleared so the new direction comes only from the fresh
                // deviation.
                Module1.rebondgauche = false;
                Module1.rebonddroite = false;
                double raquetteCenter = raquette.Left + raquette.Width / 2D;
                double blockCenter = block.Left + block.Width / 2D;
                // Example: paddle Left 257 gives centre 289; block Left 300 gives centre 308; (289
                // - 308) / (8 + 32) = -0.475, so the block heads right. A centred hit gives 0, a
                // straight climb.
                Module1.deviation = new decimal((raquetteCenter - blockCenter) / (block.Width / 2D + raquette.Width / 2D));
            } else if (Module1.fallingwithdeviation) {
                // Convert.ToInt32 rounds to the nearest integer: at speed 5 a deviation of -0.475
                // gives -2.375 and a step of -2, which moves 2 px right per tick.
                Module1.deviationdegree = Convert.ToInt32(Module1.deviation * Module1.speed);
                // When the next step would cross the left edge, the block is clamped to 0 and the
                // flag flips the direction for the rest of the flight; the flag is only set once
                // per flight.
                if (block.Left - Module1.deviationdegree <= 0 && !Module1.rebondgauche) {
                    block.Left = 0;
                    Module1.rebondgauche = true;
                }
                if (block.Left + block.Width - Module1.deviationdegree >= this.Width && !Module1.rebonddroite) {
                    block.Left = checked(this.Width - block.Width - 6);
                    Module1.rebonddroite = true;
                }
                // After any straight climb, each falling tick draws a new random number and moves
                // 6 px one way or the other; a value of 0.5 or more gives +6, which moves left.
                if (Module1.straightclimbs > 0) {
                    VBMath.Randomize();
                    Module1.randomnumber = new decimal(VBMath.Rnd());
                    Label1.Text = Conversions.ToString(Module1.randomnumber);
                    if (Module1.randomnumber >= 0.5M) {
                        Module1.deviationdegree = 6;
                        Label2.Text = Conversions.ToString(Module1.straightclimbs);
                        if (block.Left - Module1.deviationdegree <= 0) {
                            block.Left = 0;
                        }
                        if (block.Left + block.Width - Module1.deviationdegree >= this.Width) {
                            block.Left = checked(this.Width - block.Width - 6);
                        }
                    } else {
                        Module1.deviationdegree = -6;
                        Label2.Text = Conversions.ToString(Module1.straightclimbs);
                        if (block.Left - Module1.deviationdegree <= 0) {
                            block.Left = 0;
                        }
                        if (block.Left + block.Width - Module1.deviationdegree >= this.Width) {
                            block.Left = checked(this.Width - block.Width - 6);
                        }
                    }
                }
                // The sign is flipped after the random choice, so a bounced block also mirrors the
                // random steps.
                if (Module1.rebondgauche || Module1.rebonddroite) {
                    Module1.deviationdegree = -Module1.deviationdegree;
                }
                block.Left -= Module1.deviationdegree;
                if (Module1.straightclimbs > 1) {
                    if (block.Left - Module1.deviationdegree <= 0) {
                        block.Left = 0;
                    }
                    if (block.Left + block.Width - Module1.deviationdegree >= this.Width) {
                        block.Left = checked(this.Width - block.Width - 6);
                    }
                }
                block.Top += Module1.speed;
            } else {
                block.Top += Module1.speed;
            }
            // A miss is when the block's top passes the form's outer height. The timers are
            // stopped before the modal message box, so no further ticks move the block while it is
            // shown.
            if (block.Top > this.Height) {
                Timer1.Enabled = false;
                climbing.Enabled = false;
                falling.Enabled = false;
                limiter.Enabled = false;
                Module1.speed = 5;
                Module1.fallingwithdeviation = false;
                Timer1.Enabled = false;
                block.Left = 281;
                block.Top = 8;
                Interaction.MsgBox("Oh... you've done only " + Label4.Text + "... that's poor, I really thought you could do better : you should try again !", MsgBoxStyle.OkOnly, null);
                Module1.time = decimal.Zero;
                Label4.Text = Conversions.ToString(Module1.time);
                Button1.Visible = true;
                img.Visible = true;
            }
        }

        /// <summary>
        /// Runs every 10 ms while the block rises; the deviation and bounce flags set at the catch
        /// carry over into the next fall.
        /// </summary>
        private void climbing_Tick(object sender, EventArgs e) {
            // Reaching the top clamps the block to 0 and turns the fall into one with sideways
            // drift, so falling_Tick takes its deviation branch from then on.
            if (block.Top - Module1.speed <= 0) {
                block.Top = 0;
                climbing.Enabled = false;
                falling.Enabled = true;
                Module1.fallingwithdeviation = true;
            } else {
                Module1.deviationdegree = Convert.ToInt32(Module1.deviation * Module1.speed);
                if (block.Left - Module1.deviationdegree <= 0 && !Module1.rebondgauche) {
                    block.Left = 0;
                    Module1.rebondgauche = true;
                }
                if (block.Left + block.Width - Module1.deviationdegree >= this.Width && !Module1.rebonddroite) {
                    block.Left = checked(this.Width - block.Width - 6);
                    Module1.rebonddroite = true;
                }
                // A zero step happens whenever the absolute value of deviation times speed is
                // below 0.5; at speed 5 that is any deviation under 0.1.
                if (Module1.deviationdegree == 0) {
                    Module1.straightclimbs = checked(Module1.straightclimbs + 1);
                    Label2.Text = Conversions.ToString(Module1.straightclimbs);
                }
                block.Top -= Module1.speed;
                if (Module1.rebondgauche || Module1.rebonddroite) {
                    Module1.deviationdegree = -Module1.deviationdegree;
                }
                block.Left -= Module1.deviationdegree;
            }
        }

        /// <summary>
        /// Runs every five seconds during play, so both the vertical speed and the sideways step,
        /// which is scaled by speed, grow over time; checked makes an overflow throw.
        /// </summary>
        private void limiter_Tick(object sender, EventArgs e) {
            Module1.speed = checked(Module1.speed + 1);
            Label3.Text = Conversions.ToString(Module1.speed);
        }

        private void Label1_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Adds Interval / 100 through a double, so the 100 ms default gives 1 per tick, ten points
        /// per second of play.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e) {
            Module1.time = new decimal(Convert.ToDouble(Module1.time) + Timer1.Interval / 100D);
            Label4.Text = Conversions.ToString(Module1.time);
        }

        private void block_Click(object sender, EventArgs e) {
        }

        private void raquette_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// The paddle follows the scroll bar directly, with no clamping to the window.
        /// </summary>
        private void slider_ValueChanged(object sender, EventArgs e) {
            raquette.Left = slider.Value;
            Label1.Text = Conversions.ToString(Module1.deviationdegree);
        }

        /// <summary>
        /// Toggles the falling timer; since it starts disabled, the first click drops the block
        /// straight down from its start position. The button stays hidden until a miss shows it
        /// again.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e) {
            if (falling.Enabled) {
                falling.Enabled = false;
            } else {
                falling.Enabled = true;
            }
            Button1.Visible = false;
            img.Visible = false;
        }
    }
}
