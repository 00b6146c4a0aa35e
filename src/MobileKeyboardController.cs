/// <summary>
/// UIInputController keeps a field of this type and never uses it; it opens TouchScreenKeyboard
/// itself.
/// </summary>
public class MobileKeyboardController
{
}
