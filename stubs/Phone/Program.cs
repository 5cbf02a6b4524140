// Stand-in for the phone: Xamarin.Forms has no back-end on this machine, so this console
// program does the host's part and no more. It installs the platform (Platform.cs), hosts the
// real App, shows the page a user would see as text (Screen.cs) whenever it changes, and takes
// typed lines as taps: a number taps that element, "N some text" types into entry N,
// "menu" opens the flyout, "back" is the back button, "quit" ends; Enter closes an alert.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Xamarin.Forms;

namespace ElvoLor.Phone
{
    /// <summary>
    /// The phone's main thread: runs what is posted to it, the app's awaits coming back included.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback callback, object state)
        {
            Post(() => callback(state));
        }

        public void Post(Action action)
        {
            try
            {
                actions.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The phone is off: late work of the app has nowhere to run.
            }
        }

        public void Stop()
        {
            actions.CompleteAdding();
        }

        /// <summary>
        /// Runs posted actions on this thread, each followed by after, until Stop.
        /// </summary>
        public void Run(Action after)
        {
            SetSynchronizationContext(this);
            foreach (var action in actions.GetConsumingEnumerable())
            {
                action();
                after();
            }
        }
    }

    public static class Program
    {
        public static void Main()
        {
            var main = new MainThread();
            Screen screen = null;
            string shown = null;
            main.Post(() =>
            {
                Platform.Init(main.Post);
                screen = new Screen();
                new App();
            });

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var typed = line;
                    main.Post(() => Input(main, screen, typed));
                }
                main.Post(main.Stop);
            }) { IsBackground = true }.Start();

            main.Run(() =>
            {
                screen.Refresh();
                var text = screen.Render();
                if (text != shown)
                    Console.Write(Environment.NewLine + text + "> ");
                shown = text;
            });
        }

        static void Input(MainThread main, Screen screen, string line)
        {
            if (screen.Alert != null)
            {
                screen.Dismiss();
                return;
            }
            var parts = line.TrimStart().Split(' ', 2);
            switch (line.Trim())
            {
                case "quit":
                    main.Stop();
                    return;
                case "menu":
                    screen.OpenMenu();
                    return;
                case "back":
                    if (!screen.Back())
                        main.Stop();
                    return;
            }
            if (int.TryParse(parts[0], out var number) && number >= 1 && number <= screen.Items.Count)
            {
                var item = screen.Items[number - 1];
                if (item is Entry entry && parts.Length > 1)
                    entry.Text = parts[1];
                else
                    screen.Tap(item);
            }
            else
                Console.Write("a number taps, \"N text\" types into entry N, menu, back, quit\n> ");
        }
    }
}
