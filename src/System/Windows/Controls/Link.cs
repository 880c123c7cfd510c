/*
 * One link action of the markdown; LinkCollection holds them.
 */
namespace System.Windows.Controls
{
    /// <summary>
    /// Represents a link action for the markdown.
    /// </summary>
    public class Link
    {
    }
}
