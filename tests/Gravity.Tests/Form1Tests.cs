/*
 * Runs the game form through xUnit by resetting the static game state in Module1, showing the form
 * and pumping the message loop with Application.DoEvents so the form's timers move the ball, then
 * polling controls and Module1 flags until a condition holds or 20 seconds pass. A helper timer
 * closes any other open form, recording the score label as it does, so a blocking dialog cannot
 * stall a test. Aim places the paddle relative to the ball through the slider before or during a
 * round.
 */
namespace Gravity.Tests {
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Xunit;

    public class Form1Tests {
        /// <summary>
        /// Score label text captured when another form was found open; null until then, so tests
        /// can wait on it.
        /// </summary>
        private static string scoreShown;

        /// <summary>
        /// Module1's fields are static and outlive each form, so they are reset before the new form
        /// is built.
        /// </summary>
        private static Form1 NewGame() {
            Module1.speed = 5;
            Module1.straightclimbs = 0;
            Module1.time = decimal.Zero;
            Module1.deviation = decimal.Zero;
            Module1.rebondgauche = false;
            Module1.rebonddroite = false;
            Module1.fallingwithdeviation = false;
            scoreShown = null;
            Form1 game = new Form1();
            // Every 100 ms, closes the first open form that is not the game and stops at it.
            Timer closer = new Timer();
            closer.Interval = 100;
            closer.Tick += (sender, e) => {
                foreach (Form form in Application.OpenForms) {
                    if (form != game) {
                        scoreShown = game.Label4.Text;
                        form.Close();
                        return;
                    }
                }
            };
            // Stops the helper timer once the game is disposed, so it does not keep ticking into
            // later tests.
            game.Disposed += (sender, e) => closer.Dispose();
            closer.Start();
            game.Show();
            Application.DoEvents();
            return game;
        }

        /// <summary>
        /// Sets the paddle's left edge to the ball's centre minus half the paddle width, plus
        /// shift; a positive shift puts the paddle's centre to the right of the ball's centre.
        /// </summary>
        private static void Aim(Form1 game, int shift) {
            game.slider.Value = game.block.Left + game.block.Width / 2 - game.raquette.Width / 2 + shift;
        }

        /// <summary>
        /// Checks the condition before each pump and fails the test after 20 seconds.
        /// </summary>
        private static void PumpUntil(Func<bool> done) {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done()) {
                Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
                Application.DoEvents();
            }
        }

        [Fact]
        public void WindowOpens() {
            using (Form1 game = new Form1()) {
                Assert.Equal("Crazy pong", game.Text);
                Assert.Equal(new Point(281, 8), game.block.Location);
                Assert.Equal(new Point(257, 208), game.raquette.Location);
                Assert.Equal("0", game.Label4.Text);
            }
        }

        [Fact]
        public void StartBeginsARound() {
            using (Form1 game = NewGame()) {
                game.Button1.PerformClick();
                Assert.False(game.Button1.Visible);
                Assert.False(game.img.Visible);
                // A growing Top shows the ball has started falling.
                PumpUntil(() => game.block.Top > 8);
            }
        }

        [Fact]
        public void SliderSteersThePaddle() {
            using (Form1 game = NewGame()) {
                game.slider.Value = 100;
                Assert.Equal(100, game.raquette.Left);
            }
        }

        [Theory]
        [InlineData(20, -1)]
        [InlineData(-20, 1)]
        public void BallBouncesDriftingByWhereItHit(int paddleShift, int drift) {
            using (Form1 game = NewGame()) {
                Aim(game, paddleShift);
                game.Button1.PerformClick();
                PumpUntil(() => game.climbing.Enabled);
                Assert.True(game.Timer1.Enabled);
                Assert.True(game.limiter.Enabled);
                int left = game.block.Left;
                PumpUntil(() => game.block.Top < 150);
                Assert.Equal(drift, Math.Sign(game.block.Left - left));
                // A new fall begins from the top edge with the deviation flag set.
                PumpUntil(() => game.falling.Enabled);
                Assert.Equal(0, game.block.Top);
                Assert.True(Module1.fallingwithdeviation);
            }
        }

        [Fact]
        public void ScoreCountsAndBallSpeedsUp() {
            using (Form1 game = NewGame()) {
                game.Button1.PerformClick();
                int start = game.block.Left;
                PumpUntil(() => game.Timer1.Enabled);
                // Once the score reaches 3, each pump re-aims 8 off centre on the side that drifts
                // the ball back toward its start, keeping it in play until speed goes from 5 to 6.
                PumpUntil(() => decimal.Parse(game.Label4.Text) >= 3);
                PumpUntil(() => {
                    Aim(game, game.block.Left > start ? 8 : -8);
                    return Module1.speed == 6;
                });
                Assert.Equal("6", game.Label3.Text);
            }
        }

        [Fact]
        public void MissEndsTheRoundAndResets() {
            using (Form1 game = NewGame()) {
                // The paddle is aimed only once, so the ball is left to miss.
                Aim(game, 20);
                game.Button1.PerformClick();
                PumpUntil(() => scoreShown != null);
                PumpUntil(() => game.Button1.Visible);
                // A nonzero score means at least one hit was scored before the miss.
                Assert.NotEqual("0", scoreShown);
                Assert.False(game.falling.Enabled || game.climbing.Enabled || game.Timer1.Enabled || game.limiter.Enabled);
                Assert.Equal(5, Module1.speed);
                Assert.Equal(new Point(281, 8), game.block.Location);
                Assert.Equal("0", game.Label4.Text);
                Assert.True(game.img.Visible);
            }
        }

        [Theory]
        [InlineData(20, 30)]
        [InlineData(560, -30)]
        public void SideWallsTurnTheBallBack(int ballLeft, int paddleShift) {
            using (Form1 game = NewGame()) {
                game.block.Left = ballLeft;
                Aim(game, paddleShift);
                game.Button1.PerformClick();
                PumpUntil(() => Module1.rebondgauche || Module1.rebonddroite);
                Assert.Equal(paddleShift > 0, Module1.rebondgauche);
                int left = game.block.Left;
                int top = game.block.Top;
                PumpUntil(() => Math.Abs(game.block.Top - top) >= 20);
                Assert.Equal(Math.Sign(paddleShift), Math.Sign(game.block.Left - left));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BallBesideThePaddleFallsPast(bool rightSide) {
            using (Form1 game = NewGame()) {
                // Places the ball just outside one edge of the paddle so that it misses.
                game.block.Left = rightSide ? game.raquette.Right : game.raquette.Left - game.block.Width;
                game.Button1.PerformClick();
                PumpUntil(() => game.block.Top > game.raquette.Top);
                Assert.False(game.climbing.Enabled || game.Timer1.Enabled);
            }
        }

        [Fact]
        public void DeadCentreHitCountsStraightClimbsThenFallsWithJolt() {
            using (Form1 game = NewGame()) {
                Aim(game, 0);
                game.Button1.PerformClick();
                // A centred hit climbs straight, and the straight climbs are counted and shown in
                // Label2 before the next fall.
                PumpUntil(() => Module1.fallingwithdeviation);
                Assert.True(Module1.straightclimbs > 0);
                Assert.Equal(Module1.straightclimbs.ToString(), game.Label2.Text);
                int left = game.block.Left;
                PumpUntil(() => game.block.Left != left);
                // The first sideways move of that fall must be a multiple of 6 pixels.
                Assert.Equal(0, (game.block.Left - left) % 6);
            }
        }
    }
}
