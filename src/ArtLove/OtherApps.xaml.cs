/*
 * Opens the platform store's detail page for another app when one of this page's images is tapped.
 * The tapped Image's Name picks a store content identifier through a chain of string comparisons.
 * That identifier goes to a MarketplaceDetailTask, which leaves this app to show the listing. The
 * page keeps no state between taps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace ArtLove
{
    public partial class OtherApps : PhoneApplicationPage
    {
        public OtherApps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handler wired to the images; the sender must be an Image, because its Name is the
        /// only input used to choose which listing opens.
        /// </summary>
        private void ToOtherApp(object sender, EventArgs e) {
                string name = null;
                string  AppId = null;
                try {
                    name=((Image)sender).Name;
                } catch (Exception ee) { }
                // String.Equals here is ordinal and case-sensitive, so a branch matches only when
                // the element's Name in markup is spelled exactly as written; for example,
                // Name="GoFishing" selects the GoFishing branch.
                if (name.Equals("Drugs"))
                {
                    AppId = "<marketplace-app-id-drugs>";
                }
                else if (name.Equals("Business"))
                {
                    AppId = "<marketplace-app-id-business>";
                }
                else if (name.Equals("SexyGirlCollection"))
                {
                    AppId = "<marketplace-app-id-girl-collection>";
                }
                else if (name.Equals("MotorShowGirls"))
                {
                    AppId = "<marketplace-app-id-motor-show>";
                }
                else if (name.Equals("SexTips"))
                {
                    AppId = "<marketplace-app-id-tips>";
                }
                else if (name.Equals("GunCollection"))
                {
                    AppId = "<marketplace-app-id-gun-collection>";
                }
                else if (name.Equals("WorldArtMuseum"))
                {
                    AppId = "<marketplace-app-id-world-art-museum>";
                }
                else if (name.Equals("KnowledgeCenter"))
                {
                    AppId = "<marketplace-app-id-knowledge-center>";
                }
                else if (name.Equals("Stars"))
                {
                    AppId = "<marketplace-app-id-stars>";
                }
                else if (name.Equals("AsciiSMS"))
                {
                    AppId = "<marketplace-app-id-ascii-sms>";
                }
                else if (name.Equals("GoFishing"))
                {
                    AppId = "<marketplace-app-id-go-fishing>";
                }
                else if (name.Equals("CutSexyGirl"))
                {
                    AppId = "<marketplace-app-id-cut-girl>";
                }
                else if (name.Equals("RotateandRoll"))
                {
                    AppId = "<marketplace-app-id-rotate-and-roll>";
                }
                else if (name.Equals("BallShooter"))
                {
                    AppId = "<marketplace-app-id-ball-shooter>";
                }
                else if (name.Equals("Inves"))
                {
                    AppId = "<marketplace-app-id-inves>";
                }
                else if (name.Equals("WorldMuseum"))
                {
                    AppId = "<marketplace-app-id-world-museum>";
                }
                else if (name.Equals("BusinessTerm"))
                {
                    AppId = "<marketplace-app-id-business-term>";
                }
                // The chosen identifier becomes the task's ContentIdentifier; each tap builds a
                // fresh task object rather than reusing one.
                var marketplaceDetailTask = new MarketplaceDetailTask
                {
                        ContentIdentifier = AppId
                    };

                // Show hands control to the store app, so this app goes to the background and its
                // Deactivated handling in App runs.
                marketplaceDetailTask.Show();
            }
    }
}
