using System.Windows.Controls;

namespace BelreRio.Controls
{
	public class CustomizedPasswordBox : TextBox
	{
		private bool orgOriginalText;
		private string OriginalText
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Flag suppresses OnTextChanged while the bullets themselves are rewritten.
				orgOriginalText = true;
				base.Text = value;
				orgOriginalText = false;
			}
		}
		private char _pwdChar = '●';
		private string _pwdPassword = string.Empty;
		public new string Text
		{
			get
			{
				return _pwdPassword;
			}
			set
			{
				_pwdPassword = value;
				OriginalText = new string(_pwdChar, value.Length);
			}
		}
		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			// Get new text
			if (orgOriginalText) return;
			// Any edit to the masked display re-enters here with fewer bullets or new plain
			// characters; rebuild the hidden value from that difference.
			string newText = OriginalText;
			int selectedIndex = SelectionStart;
			foreach (TextChange change in e.Changes)
			{
				// Each change reports the run removed from the display at its offset, whether by
				// Delete, Backspace or typing over a selection, so that many characters go from there.
				_pwdPassword = _pwdPassword.Remove(change.Offset, change.RemovedLength);
			}
			if (newText != null && newText.Length > 0)
			{
				for (int i = 0; i < newText.Length; i++)
				{
					if (newText[i] != _pwdChar)
					{
						if (OriginalText.Length == _pwdPassword.Length)
						{
							_pwdPassword = _pwdPassword.Remove(i, 1).Insert(i, newText[i].ToString());
						}
						else
						{
							_pwdPassword = _pwdPassword.Insert(i, newText[i].ToString());
						}
					}
				}
				OriginalText = new string(_pwdChar, _pwdPassword.Length);
				// Rewriting the bullets moves the caret, so it is put back.
				SelectionStart = selectedIndex;
			}
			base.OnTextChanged(e);
		}
	}
}
