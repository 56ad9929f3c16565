/*
 * Lets the patient tap tooth buttons to build a selection, which is mirrored into
 * BrokenBraceViewModel, and then send it. The page keeps the picked buttons, and the view model
 * keeps their texts. Tooth_Clicked is the one place where both change together. After a successful
 * send, the page replays Tooth_Clicked to clear the selection.
 */
using System;
using System.Collections.Generic;
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrokenBracePage : ContentPage
    {
        /// <summary>
        /// The buttons currently picked, kept in step with the view model's teeth by Tooth_Clicked.
        /// </summary>
        readonly List<Button> pickedTeeth = new List<Button>();

        public BrokenBracePage()
        {
            InitializeComponent();
            // One button a tooth: 11-18, 21-28, 31-38, 41-48.
            for (int quadrant = 1; quadrant <= 4; quadrant++)
            {
                for (int tooth = 1; tooth <= 8; tooth++)
                {
                    // The text doubles as the tooth number passed to the view model; for example,
                    // quadrant 3, tooth 6 gives "36".
                    var button = new Button { Text = $"{quadrant}{tooth}", Style = (Style)Application.Current.Resources["ButtonBlack"], Margin = 2 };
                    button.Clicked += Tooth_Clicked;
                    flxTeeth.Children.Add(button);
                }
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the binding context is not a BrokenBraceViewModel. A null
        /// context gives null here and fails on first use.
        /// </summary>
        BrokenBraceViewModel ViewModel => (BrokenBraceViewModel)BindingContext;

        /// <summary>
        /// A tap picks the tooth (orange), a second tap drops it again.
        /// </summary>
        void Tooth_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // Remove returns true only when the button was already picked, which makes each tap a
            // toggle.
            if (pickedTeeth.Remove(button))
            {
                ViewModel.RemoveTeeth(button.Text);
                button.Style = (Style)Application.Current.Resources["ButtonBlack"];
            }
            else
            {
                pickedTeeth.Add(button);
                ViewModel.AddTeeth(button.Text);
                button.Style = (Style)Application.Current.Resources["ButtonOrange"];
            }
        }

        async void Send_Clicked(object sender, EventArgs e)
        {
            if (await ViewModel.SendBrokenBrace())
            {
                // The list is copied first because Tooth_Clicked removes each button from
                // pickedTeeth, and looping over the live list would throw. If the send fails, the
                // selection stays in place for a retry.
                foreach (var button in pickedTeeth.ToArray())
                {
                    Tooth_Clicked(button, EventArgs.Empty);
                }
            }
        }
    }
}
