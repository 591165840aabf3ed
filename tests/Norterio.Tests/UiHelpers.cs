/*
 * Reaches private form members and fires mouse input through reflection, so tests can act through
 * the controls' own handlers without real input. Get and Call search the whole type hierarchy.
 * Press, Release, Tap and Drag are built on Call, and TapButton combines Get with Tap. WhenShown
 * lets a test answer a modal dialog that the next tap will open.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Norterio.Tests
{
    /// <summary>
    /// Drives forms as a player would: mouse presses through the controls' own handlers, and
    /// answers to the modal dialogs that a click opens.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Public and non-public instance members. DeclaredOnly is added per level below, so
        /// private members of base classes are found too.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Get(object target, string name)
        {
            // Walks from the runtime type up through its base types, checking for a field before a
            // property at each level. It throws MissingMemberException when no level has either.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(target, null);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Matches on name and parameter count only and takes the first match. It is used
                // to reach the protected OnMouse* methods. Reflection wraps any exception from the
                // called method in TargetInvocationException.
                MethodInfo m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) { m.Invoke(target, args); return; }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        public static void Press(Control control, int x, int y)
        {
            Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Release(Control control, int x, int y)
        {
            Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Tap(Control control, int x, int y)
        {
            Press(control, x, y);
            Release(control, x, y);
            // Lets messages queued by the press and release, such as repaints, run before the test
            // checks anything.
            Application.DoEvents();
        }

        public static void Drag(Control control, int x, int y, int toX, int toY)
        {
            Press(control, x, y);
            // Moves in four equal steps with integer division: from x 0 to 100 it moves through
            // 25, 50, 75, 100.
            for (int i = 1; i <= 4; i++)
                Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x + (toX - x) * i / 4, y + (toY - y) * i / 4, 0));
            Release(control, toX, toY);
            Application.DoEvents();
        }

        /// <summary>
        /// Taps the centre of an owner-drawn ImageButton held in the named field of the form.
        /// </summary>
        public static void TapButton(Control form, string field)
        {
            // The Bounds are taken as form coordinates. For bounds (10, 20, 40, 30), the tap lands
            // at (30, 35).
            var bounds = (System.Drawing.Rectangle)Get(Get(form, field), "Bounds");
            Tap(form, bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
        }

        /// <summary>
        /// Runs the answer on the first modal form of type T once it is shown.
        /// </summary>
        public static void WhenShown<T>(Action<T> answer) where T : Form
        {
            // Polls every 50 ms. While a modal dialog is open, its own message loop keeps the
            // timer ticking, so the answer runs inside that loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Disposing the timer before answering ensures the answer runs only once, even if
                // the dialog stays open.
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }
    }
}
