/*
 * Entry subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace CyraNia.CustomControls
{
    public class CustomEntry : Entry
    {
    }
}
