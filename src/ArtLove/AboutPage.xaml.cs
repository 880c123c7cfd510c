/*
 * Page code-behind whose constructor does nothing beyond InitializeComponent.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace ArtLove
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
