// Stands in for XLabs.Forms.Controls.ImageButton: a Forms Button showing an image (Button.Image),
// drawn on Android by the project's ImageButtonAndroidRenderer.
namespace XLabs.Forms.Controls
{
    public class ImageButton : Xamarin.Forms.Button
    {
    }
}
