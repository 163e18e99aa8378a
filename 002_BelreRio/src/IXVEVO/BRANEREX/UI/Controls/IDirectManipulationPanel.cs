namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// A touch-scrolled items panel that a list can scroll to its ends.
    /// </summary>
    public interface IDirectManipulationPanel
    {
        void ScrollToTop();
        void ScrollToBottom();
    }
}
