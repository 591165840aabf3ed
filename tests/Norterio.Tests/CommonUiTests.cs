/*
 * Checks the shared hosted-view stack, message dialogs, view slide animations, the scrolling list
 * control and the image button on real Windows Forms controls. View records every result a child
 * view reports down to it, so a test can see what reaches the view underneath; Item is the least
 * needed to fill a list. ShownHost gives each stack test a fresh host that is already shown. Each
 * test builds its own form or host, so the tests share no controls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norterio.Common.CustomControls;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing.Animation;
using Norterio.Common.UI.Controls;
using Norterio.Common.UI.Forms;
using Xunit;

namespace Norterio.Tests
{
    public class CommonUiTests
    {
        /// <summary>
        /// Concrete hosted view whose ChildClosed override keeps every close result passed down
        /// from a view opened above it, in arrival order.
        /// </summary>
        class View : HostedControl
        {
            public readonly List<HostedControlClosedEventArgs> ChildResults = new List<HostedControlClosedEventArgs>();

            public View(HostForm host) : base(host) { }

            public override void ChildClosed(HostedControl childControl, HostedControlClosedEventArgs args)
            {
                ChildResults.Add(args);
            }
        }

        /// <summary>
        /// Smallest concrete list item: it only passes its text to the base so lists can be filled.
        /// </summary>
        class Item : RoundedListItemViewBase
        {
            public Item(string text) : base(text) { }
        }

        /// <summary>
        /// Show creates the host's window, and the message pump runs once so the show messages are
        /// handled before any view is added.
        /// </summary>
        static HostForm ShownHost()
        {
            var host = new HostForm();
            host.Show();
            Application.DoEvents();
            return host;
        }

        [Fact]
        public void ViewsStackOnTheHostAndReportTheirResultDownwards()
        {
            HostForm host = ShownHost();
            var bottom = new View(host);
            // bottom is shown first, so top's ShowDialog finds it as the current view and becomes
            // its child.
            bottom.ShowDialog();
            var top = new View(host);
            HostedControl closedSender = null;
            HostedControlClosedEventArgs result = null;
            top.ShowDialog((sender, args) => { closedSender = sender; result = args; });
            Assert.Same(bottom, top.ParentControl);
            Assert.Contains(top, host.Controls.Cast<Control>());

            // Setting DialogResult is what closes the view: the callback, the parent's
            // ChildClosed, disposal and removal from the host must all have happened before the
            // next assertion.
            top.DialogResultData = "data";
            top.DialogResult = DialogResult.OK;
            Assert.Same(top, closedSender);
            Assert.Equal(DialogResult.OK, result.DialogResult);
            Assert.Equal("data", result.DialogResultData);
            Assert.Equal(DialogResult.OK, bottom.ChildResults.Single().DialogResult);
            Assert.True(top.IsDisposed);
            Assert.DoesNotContain(top, host.Controls.Cast<Control>());
            // A second result on a view that is already closed must not close bottom as well, so
            // bottom stays among the host's controls.
            top.DialogResult = DialogResult.OK;
            Assert.Contains(bottom, host.Controls.Cast<Control>());

            // The dialog opens over bottom, so its OK close adds a second entry to
            // bottom.ChildResults.
            MessageDialog.Show(host, "Done", "OK", (sender, args) => result = args);
            var dialog = host.Controls.OfType<MessageDialog>().Single();
            Assert.Equal("Done", dialog.Message);
            Ui.Call(Ui.Get(dialog, "button1"), "OnClick", System.EventArgs.Empty);
            Assert.Equal(DialogResult.OK, result.DialogResult);
            Assert.Equal(2, bottom.ChildResults.Count);

            // With Button2Visible the second button must lie wholly right of the first and must
            // report Cancel.
            var twoButtons = new MessageDialog(host) { Button2Visible = true };
            twoButtons.ShowDialog((sender, args) => result = args);
            Control ok = (Control)Ui.Get(twoButtons, "button1"), cancel = (Control)Ui.Get(twoButtons, "button2");
            Assert.True(cancel.Left >= ok.Right);
            Ui.Call(cancel, "OnClick", System.EventArgs.Empty);
            Assert.Equal(DialogResult.Cancel, result.DialogResult);

            var slid = new View(host);
            // Down starts the view one full height above the top edge, and it must reach Top 0
            // within about a second: up to 40 rounds of 25 ms, pumping messages each time.
            slid.ShowAnimated(AnimateDirection.Down);
            Assert.Equal(-slid.Height, slid.Top);
            for (int i = 0; i < 40 && slid.Top != 0; i++)
            {
                System.Threading.Thread.Sleep(25);
                Application.DoEvents();
            }
            Assert.Equal(0, slid.Top);
            slid.Close();
            var fromLeft = new View(host);
            // Unlike Down, Left is expected to leave the view at Left 0 as soon as the call
            // returns.
            fromLeft.ShowAnimated(AnimateDirection.Left);
            Assert.Equal(0, fromLeft.Left);
            fromLeft.Close();

            // Undocked so that Top can change. With layout suspended and the last argument true,
            // AnimateTop must leave Top at 40 before it returns.
            bottom.Dock = DockStyle.None;
            host.SuspendLayout();
            bottom.AnimateTop(40, 100, true);
            Assert.Equal(40, bottom.Top);
            host.ResumeLayout(false);

            // Closing the last view on the stack must hide or dispose the host itself.
            bottom.Close();
            Application.DoEvents();
            Assert.True(host.IsDisposed || !host.Visible);
        }

        [Fact]
        public void ListSelectsTappedItemsScrollsWithinItsContentAndFollowsKeys()
        {
            using (var form = new Form { ClientSize = new Size(200, 100) })
            {
                // Ten items in a list 100 pixels high, with sliding turned off; the scroll checks
                // below rely on the content being taller than the list.
                var list = new ExtendedListControl { Bounds = new Rectangle(0, 0, 200, 100), LockOnBounds = true, AllowSliding = false };
                form.Controls.Add(list);
                for (int i = 0; i < 10; i++)
                    list.Items.Add(new Item("item " + i));
                form.Show();
                list.Refresh();
                var clicked = new List<ExtendedListItemView>();
                list.ItemClick += (s, e) => clicked.Add(e.Item);

                // A point 5 pixels below the second item's top must select that item, set its
                // Selected flag and raise ItemClick once.
                Ui.Tap(list, 50, list.Items[1].ClientRectangle.Top + 5);
                Assert.Same(list.Items[1], list.SelectedItem);
                Assert.Same(list.Items[1], clicked.Single());
                Assert.True(list.Items[1].Selected);

                // Right and Left move the selection by one item. Left pressed twice from the
                // second item stops at the first, and Return raises ItemClick for the current
                // selection.
                Ui.Call(list, "OnKeyDown", new KeyEventArgs(Keys.Right));
                Assert.Same(list.Items[2], list.SelectedItem);
                Ui.Call(list, "OnKeyDown", new KeyEventArgs(Keys.Left));
                Ui.Call(list, "OnKeyDown", new KeyEventArgs(Keys.Left));
                Assert.Same(list.Items[0], list.SelectedItem);
                Ui.Call(list, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Same(list.Items[0], clicked.Last());

                // Once scrolled, every item rectangle must move up by exactly the offset: a top of
                // 250 with an offset of 40 becomes 210.
                int itemTop = list.Items[5].ClientRectangle.Top;
                Ui.Drag(list, 50, 90, 50, 50);
                Assert.True(list.Offset.Y >= 40);
                Assert.Equal(itemTop - list.Offset.Y, list.Items[5].ClientRectangle.Top);
                // Scrolling must stop when the offset equals the content height less the 100-pixel
                // list height. The content height runs from the first item's top to the last
                // item's bottom, and no drag may add a click.
                Ui.Drag(list, 50, 90, 50, -2000);
                int content = list.Items[9].ClientRectangle.Bottom + list.Offset.Y - list.Items[0].ClientRectangle.Top - list.Offset.Y;
                Assert.Equal(content - 100, list.Offset.Y);
                Assert.Equal(2, clicked.Count);
            }
        }

        [Fact]
        public void ImageButtonClicksOnlyOnAReleaseInsideIt()
        {
            using (var form = new Form())
            {
                var events = new List<string>();
                var button = new ImageButton(form, new Point(10, 10)) { Width = 20, Height = 20, Image = new Bitmap(2, 2) };
                button.BeforeClick += (s, e) => events.Add("before");
                button.Click += (s, e) => events.Add("click");
                // The button at (10,10) is 20 by 20, so it spans 10 to 30 on both axes: (50,50)
                // lies outside it and (15,15) inside. A tap outside it and a press inside with the
                // release outside must both raise nothing.
                Ui.Tap(form, 50, 50);
                Ui.Press(form, 15, 15);
                Ui.Release(form, 50, 50);
                Assert.Empty(events);
                // A press and release inside raise BeforeClick and then Click, in that order.
                Ui.Tap(form, 15, 15);
                Assert.Equal(new[] { "before", "click" }, events);
            }
        }
    }
}
