namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The kind a single selector writes into the low four bits of its scroll button's and scroll bar's flag
    /// (<see cref="SingleSelector"/>): the bar with its pair of buttons, and the button of the layout that
    /// shows only one. The values are a guess: 1 is what the other shapes write for a vertical bar.
    /// </summary>
    internal enum ComboBitNo
    {
        Scroll__Double = 1,
        Scroll__Double_None = 4
    }
}
