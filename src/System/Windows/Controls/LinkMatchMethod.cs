/*
 * Declares the three ways a hyperlink can be matched; the last checks both the URL scheme and the
 * address.
 */
namespace System.Windows.Controls
{
    /// <summary>
    /// Represents the method to use to determine how a hyperlink is treated.
    /// </summary>
    public enum LinkMatchMethod
    {
        ByLinkPattern,
        ByUriPattern,
        ByUriAndLinkPattern //Match on the type of link url (mailto, http, etc.) but also the link address itself.
    }

}
