// Stand-in for EZGUI's UIScrollKnob: the button a UISlider makes as its knob.
public class UIScrollKnob : UIButton
{
}
