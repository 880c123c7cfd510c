/*
 * Gives a named collection of Link items, visible only inside the assembly, that adds nothing to
 * the base Collection behaviour.
 */
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    /// <summary>
    /// Represents a collection of link actions for the markdown.
    /// </summary>
    internal class LinkCollection : Collection<Link>
    {
        public LinkCollection()
            : base()
        {
        }
    }
}
