/*
 * Builds a small modal dialog containing a label, a text box and an Ok button, and returns the
 * text box contents when the dialog closes. Either the Ok button or the Enter key closes it. The
 * second overload pre-fills the box and selects all of that text. The form is built fresh on every
 * call and is disposed after the text is read.
 */
using System.Windows.Forms;

namespace DriveDemo
{
    class InputBox
    {
        public static string ShowDialog(string text, string caption)
        {
            Form prompt = new Form();
            prompt.Width = 200;
            prompt.Height = 100;
            prompt.MaximizeBox = false;
            prompt.MinimizeBox = false;
            prompt.SizeGripStyle = SizeGripStyle.Hide;
            prompt.StartPosition = FormStartPosition.CenterParent;
            prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
            prompt.Text = caption;
            Label textLabel = new Label() { Left = 10, Top = 8, Width = 180, Text = text };
            TextBox textBox = new TextBox() { Left = 10, Top = 33, Width = 110 };
            Button confirmation = new Button() { Text = "Ok", Left = 130, Width = 50, Top = 33 };
            // No DialogResult is set, so closing by Ok, by Enter or by the title bar all return
            // whatever text the box holds.
            confirmation.Click += (sender, e) => { prompt.Close(); };
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(textLabel);
            prompt.Controls.Add(textBox);
            // Enter key validation
            prompt.KeyPreview = true;
            prompt.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == (char)Keys.Enter) prompt.Close();
            };
            // Gives the text box initial focus, so the user can type at once without clicking.
            textBox.Select();
            // The Text is read inside the using block, before the form and its controls are
            // disposed.
            using (prompt)
            {
                prompt.ShowDialog();
                return textBox.Text;
            }
        }

        public static string ShowDialog(string text, string caption, string initvalue)
        {
            Form prompt = new Form();
            prompt.Width = 200;
            prompt.Height = 100;
            prompt.MaximizeBox = false;
            prompt.MinimizeBox = false;
            prompt.SizeGripStyle = SizeGripStyle.Hide;
            prompt.StartPosition = FormStartPosition.CenterParent;
            prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
            prompt.Text = caption;
            Label textLabel = new Label() { Left = 10, Top = 8, Width = 180, Text = text };
            TextBox textBox = new TextBox() { Left = 10, Top = 33, Width = 110, Text=initvalue};
            Button confirmation = new Button() { Text = "Ok", Left = 130, Width = 50, Top = 33 };
            confirmation.Click += (sender, e) => { prompt.Close(); };
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(textLabel);
            prompt.Controls.Add(textBox);
            // Enter key validation
            prompt.KeyPreview = true;
            prompt.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == (char)Keys.Enter) prompt.Close();
            };
            textBox.Select();
            // Selecting the whole initial value means the first keystroke replaces it, while Enter
            // alone accepts it unchanged.
            textBox.SelectionStart = 0;
            textBox.SelectionLength = textBox.Text.Length;
            using (prompt)
            {
                prompt.ShowDialog();
                return textBox.Text;
            }
        }

    }
}
