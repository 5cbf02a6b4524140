/*
 * Adds border settings to an Entry as bindable properties: each value is kept in the
 * bindable-property store, so bindings and styles can set it, and a plain property of the same
 * name reads it back with a cast.
 */
using Xamarin.Forms;

namespace Xamarin.QREventos.Controls
{
    /// <summary>
    /// An Entry with a rounded border; the platform's renderer draws the border.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Until something sets them, an entry has a CornerRadius and BorderWidth of 0 and a
        /// BorderColor of Color.Default.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(CustomEntry), 0);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(CustomEntry), 0);

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
    }
}
