/*
 * Keeps non-digit characters out of a text box by marking such text input handled before it is
 * inserted.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    /// <summary>
    /// A text box that takes digits only.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // char.IsDigit accepts any Unicode decimal digit, and input that holds even one
            // non-digit is dropped whole.
            if (!e.Text.All(char.IsDigit))
            {
                e.Handled = true;
            }

            base.OnPreviewTextInput(e);
        }
    }
}
