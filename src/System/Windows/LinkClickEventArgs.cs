/*
 * Routed event arguments that carry a target URI and an action string, both settable and null
 * until assigned.
 */
using System;

namespace System.Windows
{
    /// <summary>
    /// Represents the System.Windows.RoutedEventArgs for a LinkAction.
    /// </summary>
    public class LinkClickEventArgs : RoutedEventArgs
    {
        public LinkClickEventArgs()
            : base()
        { }


        public Uri NavigateUri { get; set; }
        public string Action { get; set; }
    }
}
