// Stand-in for UnityEngine's TouchScreenKeyboard: an on-screen keyboard that shows nothing; it
// keeps its text and is open until closed.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	public class TouchScreenKeyboard
	{
		private bool m_active;
		private bool m_done;

		public string text;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text;
			keyboard.m_active = true;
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
	}
}
