namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// The user input that changed a selection.
    /// </summary>
    public enum UserInputType
    {
        Undefined,
        MouseWheel,
        MouseLeftButtonUp
    }
}
