// Stand-in for Android's dialog windows (AlertDialog, the permission prompt): the open ones, newest on top, answered by the user through the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    public class Dialog
    {
        readonly Action<string> answer;

        // dismiss: the button that answers when the dialog is dismissed with Back (null: Back answers null).
        // appWaits: the app awaits the answer (an alert), so an operation of the app stays open until it comes.
        public Dialog(string title, string message, IList<string> buttons, string dismiss, Action<string> answer, bool appWaits = false)
        {
            AppWaits = appWaits;
            Title = title;
            Message = message;
            Buttons = new List<string>(buttons);
            Dismiss = dismiss;
            this.answer = answer;
        }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        public string Dismiss { get; }

        public bool AppWaits { get; }

        internal void Answer(string button) => answer(button);
    }

    // Shown and answered on the main thread; read by the main loop's idle check from other threads too.
    public static class Dialogs
    {
        static readonly List<Dialog> open = new List<Dialog>();

        public static Dialog Current
        {
            get
            {
                lock (open)
                    return open.Count > 0 ? open[open.Count - 1] : null;
            }
        }

        // The open dialogs whose answer the app awaits.
        public static int AppWaits
        {
            get
            {
                lock (open)
                    return open.Count(d => d.AppWaits);
            }
        }

        public static void Show(Dialog dialog)
        {
            lock (open)
                open.Add(dialog);
        }

        // Closes the dialog and gives the app the button pressed (null: dismissed).
        public static void Answer(Dialog dialog, string button)
        {
            bool removed;
            lock (open)
                removed = open.Remove(dialog);
            if (removed)
                dialog.Answer(button);
        }

        internal static void Clear()
        {
            lock (open)
                open.Clear();
        }
    }
}
