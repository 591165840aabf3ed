/*
 * Hosts the game's full-screen base form. Its constructor shows a splash screen on a second
 * thread, then sets button sizes, fonts and a margin from the form's size for subclasses to use.
 * On Load it shows MainForm and then closes the splash, and painting is skipped while the splash
 * exists. Mouse events are exposed through ISupportsGestures so a GestureHandler can pass gestures
 * to the overridable gestureHandler_Gesture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Norterio.Common.Drawing.Gestures;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Helpers;

namespace Norterio.RushHour {
    public class BaseForm : HostForm, ISupportsGestures {
        /// <summary>
        /// Margin set from Height in the constructor: 10 up to 240, 12 up to 320, 15 above, so a
        /// Height of 480 gives 15.
        /// </summary>
        protected int offSet;

        protected int btnWidth;

        protected int btnHeight;

        protected int squareBtnWidth;

        protected int squareBtnHeight;

        protected int MaxLen;

        protected int MinLen;

        protected Font titleFont;

        protected Font wordFont;

        protected GestureHandler gestureHandler;

        private SplashScreen splashScreen;

        private static readonly object padlock = new object();
        /// <summary>
        /// The splash thread sets this in StartSplash, the constructor polls it, and CloseSplash
        /// clears it; while it is non-null, painting is suppressed.
        /// </summary>
        private static SplashScreen splash;
        private static BaseForm instance;

        public BaseForm() {
            InitializeComponent();
            // The splash runs its own message loop on a separate thread, so it stays responsive
            // while this constructor sizes controls. The form shows only after Load, which ends
            // with CloseSplash; disabling it meanwhile left its views without input under Mono.
            var t = new Thread(new ThreadStart(StartSplash));
            t.Start();
            // Load closes the splash through Invoke, so its window has to exist by then.
            while (splash == null || !splash.IsHandleCreated)
                Thread.Sleep(10);

            btnWidth = SizeHelper.GetSimpleButtonWidth(this);
            btnHeight = SizeHelper.GetSimpleButtonHeight(this);

            squareBtnWidth = SizeHelper.GetSquareButtonDimension(this);
            squareBtnHeight = SizeHelper.GetSquareButtonDimension(this);

            MinLen = SizeHelper.GetMinLength(this);
            MaxLen = SizeHelper.GetMaxLength(this);

            // Only a height of 240 or less gets size 7; both other branches give 8, so a form 320
            // or 480 high uses 8.
            wordFont = new Font("Tahoma", Height <= 240 ? 7 : (Height <= 320 ? 8 : 8), FontStyle.Regular);
            titleFont = UIHelper.GetTitleFont(Width, Height);

            Font = wordFont;
            offSet = Height <= 240 ? 10 : (Height <= 320 ? 12 : 15);

            gestureHandler = new GestureHandler(this);
            gestureHandler.Gesture += new GestureEventHandler(gestureHandler_Gesture);
        }

        protected virtual void gestureHandler_Gesture(object sender, GestureEventArgs args) {
        }

        protected void button_BeforeClick(object sender, EventArgs e) {
            UIHelper.PlayClick();
        }

        /// <summary>
        /// The lock keeps two threads from each constructing a form on first use.
        /// </summary>
        public static BaseForm Instance {
            get {
                // Synchronized lazy loading
                lock (padlock) {
                    if (instance == null)
                        instance = new BaseForm();

                    return instance;
                }
            }
        }

        /// <summary>
        /// Application.Run keeps the constructor's second thread in the splash's message loop until
        /// that window closes.
        /// </summary>
        public static void StartSplash() {
            splash = new SplashScreen();
            Application.Run(splash);
        }

        public void CloseSplash() {
            if (splash == null)
                return;

            Visible = true;
            Enabled = true;
            // KillMe goes through Invoke because the splash window belongs to its own thread.
            // Nulling splash afterwards makes later calls return early and lets painting resume.
            splash.Invoke(new EventHandler(splash.KillMe));
            splash.Dispose();
            splash = null;
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (splash != null)
                return;

            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            if (splash != null)
                return;
        }

        protected override void OnClosing(CancelEventArgs e) {
            CloseSplash();
            base.OnClosing(e);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // BaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "BaseForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// All three events forward to the form's own mouse events, so the GestureHandler can
        /// subscribe through the interface.
        /// </summary>
        event MouseEventHandler Norterio.Common.Drawing.Gestures.ISupportsGestures.MouseUp {
            add { MouseUp += value; }
            remove { MouseUp -= value; }
        }

        event MouseEventHandler Norterio.Common.Drawing.Gestures.ISupportsGestures.MouseDown {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }

        event MouseEventHandler Norterio.Common.Drawing.Gestures.ISupportsGestures.MouseMove {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }

        /// <summary>
        /// MainForm is built with this form, shown, then loaded; only after that is the splash
        /// closed and this form made visible.
        /// </summary>
        private void BaseForm_Load(object sender, EventArgs e) {
            MainForm form = new MainForm(this);
            form.ShowDialog();
            form.Load();
            CloseSplash();
        }
    }
}
