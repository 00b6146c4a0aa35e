/// <summary>
/// UIInputController keeps a field of this type for desktop text entry and never uses it; the
/// text popup reads the device keyboard (TouchScreenKeyboard), and the keyboard's keys reach the
/// game through RRInput's RRControllerKeyboard.
/// </summary>
public class KeyboardController
{
}
