namespace TabbedDataHandler
{
    /// <summary>
    /// describes objects that implement a running tally of values, and a way to display the tally (and averages)
    /// </summary>
    public interface ISummable
    {
        /// <summary>
        /// initial value of the tally.
        /// </summary>
        /// <returns></returns>
        double InitiateTally();

        /// <summary>
        /// add value in parameter to the tally variable, which is a reference.
        /// </summary>
        void Tally(ref double dblTally, string sData);

        /// <summary>
        /// return a string that represents the tally, such as with sum (tally) and mean (tally / count).
        /// </summary>
        string FormatTally(double dblTally);
    }
}
