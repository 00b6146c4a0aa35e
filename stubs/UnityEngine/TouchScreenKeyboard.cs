// Stand-in for UnityEngine's TouchScreenKeyboard: an on-screen keyboard that shows nothing. The
// keyboard opened last takes the keys the host's input script presses (`key` lines, see Input):
// letters (lower case), digits, Space, Period and At add their character, Backspace deletes the last
// one, Return closes it (done).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		ASCIICapable
	}

	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard s_open;

		private bool m_active;
		private bool m_done;

		public string text;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text;
			keyboard.m_active = true;
			s_open = keyboard;
			return keyboard;
		}

		// Closing the keyboard ends the input.
		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active && !value)
					m_done = true;
				m_active = value;
			}
		}

		public bool done
		{
			get { return m_done; }
		}

		// A key pressed while the keyboard is open; whether it is the keyboard's alone (Backspace).
		internal static bool Type(KeyCode key)
		{
			if (s_open == null || !s_open.m_active)
				return false;
			if (key == KeyCode.Backspace)
			{
				if (!string.IsNullOrEmpty(s_open.text))
					s_open.text = s_open.text.Substring(0, s_open.text.Length - 1);
				return true;
			}
			if (key >= KeyCode.A && key <= KeyCode.Z)
				s_open.text += (char)('a' + (key - KeyCode.A));
			else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
				s_open.text += (char)('0' + (key - KeyCode.Alpha0));
			else if (key == KeyCode.Space || key == KeyCode.Period || key == KeyCode.At)
				s_open.text += (char)key;
			else if (key == KeyCode.Return)
				s_open.active = false;
			return false;
		}

		internal static void Reset()
		{
			s_open = null;
		}
	}
}
