// Stand-in for NGUI's UIScrollBar: a progress bar used as a scroll bar (value and onChange come from UIProgressBar).
public class UIScrollBar : UIProgressBar
{
}
