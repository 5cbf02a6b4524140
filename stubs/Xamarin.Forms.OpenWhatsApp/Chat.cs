// Stand-in for the Xamarin.Forms.OpenWhatsApp plug-in and the WhatsApp app behind it:
// it shows on the console which chat it opens.
using System;
using System.Text.RegularExpressions;

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static void Open(string number, string message)
        {
            // Like the plug-in, it throws where no chat can be opened.
            if (number == null || !Regex.IsMatch(number, @"^\+?[0-9]{6,15}$"))
                throw new ArgumentException("WhatsApp cannot open a chat with " + number);
            Console.WriteLine("[WhatsApp] chat with " + number + (string.IsNullOrEmpty(message) ? "" : ": " + message));
        }
    }
}
