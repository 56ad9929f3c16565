/*
 * Exposes the user's cleanliness score, copied once from App.User at construction, and maps it to
 * one of four color codes for display.
 */
namespace CyraNia.ViewModels.Account
{
    public class HygieneViewModel : AccountBaseViewModel
    {
        private double _hygiene = 6;

        public HygieneViewModel()
        {
            TrackEvent("Profile", "Hygiene", "Hijyen sayfası açıldı");
            _hygiene = App.User.Cleanliness;
        }

        #region Properties

        public double Hygiene => _hygiene;

        /// <summary>
        /// The bands are below 3, from 3 up to 6, from 6 up to 8, and 8 or more. For example, 5.5
        /// gives "#ff7f00" and exactly 8 gives "#008000".
        /// </summary>
        public string HygieneColor
        {
            get
            {
                string color = string.Empty;
                if (_hygiene < 3)
                {
                    color = "#f50000";
                }
                else if (_hygiene >= 3 && _hygiene < 6)
                {
                    color = "#ff7f00";
                }
                else if (_hygiene >= 6 && _hygiene < 8)
                {
                    color = "#ffff00";
                }
                else
                {
                    color = "#008000";
                }
                return color;
            }
        }

        #endregion
    }
}
