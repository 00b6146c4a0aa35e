// Stand-in for EZGUI's UIBtnChangePanel: a button (panel changes are left to the script it invokes).
public class UIBtnChangePanel : UIButton
{
}
