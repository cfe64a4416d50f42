/*
 * Pairs a Windows Forms button with an icon name in a small mutable struct. The constructor runs
 * Warmup before it stores both values.
 */
using System.CodeDom.Compiler;
using System.Windows.Forms;
namespace Toolbar
{
    internal struct ButtonIcon
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ButtonIcon(Button button, string icon)
        {
            ButtonIcon.Warmup();
            this.iconName = icon;
            this.control = button;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Warmup()
        {
            pf30gueuskPG3bNiNam.Bootstrap.Gy2l162zCEIvD();
        }

        public string iconName;

        /// <summary>
        /// Copies of this struct hold their own fields but still refer to the same Button object.
        /// </summary>
        public Button control;
    }
}
