// Stand-in for Microsoft.VisualBasic, whose runtime assembly Mono here lacks: only the members Crazy pong calls.
namespace Microsoft.VisualBasic {
    using System;
    using System.Windows.Forms;

    public enum MsgBoxStyle {
        OkOnly = 0
    }

    public sealed class Interaction {
        /// <summary>
        /// Returns nothing here, whereas the library's MsgBox returns a MsgBoxResult naming the
        /// button pressed.
        /// </summary>
        public static void MsgBox(object Prompt, MsgBoxStyle Buttons, object Title) {
            MessageBox.Show(Convert.ToString(Prompt), Convert.ToString(Title), MessageBoxButtons.OK);
        }
    }

    public sealed class VBMath {
        private static Random random = new Random();

        public static void Randomize() {
            random = new Random();
        }

        public static float Rnd() {
            // Draws from System.Random rather than the library's own generator, so values fall in
            // [0, 1) in steps of 1/16777216 but follow a different sequence.
            return random.Next(1 << 24) / (float)(1 << 24);
        }
    }
}

namespace Microsoft.VisualBasic.CompilerServices {
    public sealed class Conversions {
        public static string ToString(decimal Value) {
            return Value.ToString();
        }

        public static string ToString(int Value) {
            return Value.ToString();
        }
    }
}
