/*
 * Lets a plain object act as a clickable, draggable vehicle inside an owner control, using a
 * rectangle of the owner as its hit area. The constructor hooks the owner's mouse events. A press
 * inside the rectangle toggles Selected and raises the selection events. While Selected is true,
 * moves raise VehicleMoving, and releasing the button asks BeforeVehicleMoved for permission
 * before raising VehicleMoved and clearing Selected. Paint draws the vehicle bitmap scaled into
 * the rectangle, plus an outline for the selected or highlighted state, and Dispose removes the
 * mouse hooks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Norterio.Common.Localization;
using Norterio.RushHour.Objects;
using System.Drawing.Imaging;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing.Caches;
using Norterio.Common.Drawing;
using Pens = Norterio.Common.Drawing.Caches.Pens;

namespace Norterio.RushHour.Controls
{
    public class VehicleControl : IDisposable 
    {
        #region Fields
        /// <summary>
        /// Inset in pixels on the side across the vehicle; the side along its orientation uses
        /// twice the vehicle length instead.
        /// </summary>
        private const int offset = 2;
        private bool disposed;
        private Control m_Owner;
        #endregion
        #region Events

        public event VehicleSelectedEventHandler VehicleSelected;


        public event BeforeVehicleSelectedEventHandler BeforeVehicleSelected;


        public event VehicleMoveEventHandler VehicleMoved;


        public event VehicleMovingEventHandler BeforeVehicleMoved;



        public event VehicleMovingEventHandler VehicleMoving;


        /// <summary>
        /// Returns CancelSelect exactly as the subscribers leave it, and owner_MouseMove repaints
        /// only when it is true; with no subscribers it returns true, so the owner repaints on
        /// every move.
        /// </summary>
        private bool OnVehicleMoving(VehicleMovingEventArgs e)
        {
            if (VehicleMoving != null)
            {
                VehicleMoving(this,e);
                return e.CancelSelect;
            }
            return true;
        }

        /// <summary>
        /// Returns the negation of CancelSelect, so movement is allowed unless a subscriber cancels
        /// it, and it is always allowed with no subscribers. Subscribers may also fill in
        /// MoveToCell, which owner_MouseUp passes on to VehicleMoved.
        /// </summary>
        private bool OnBeforeVehicleMoved(VehicleMovingEventArgs e)
        {
            if (BeforeVehicleMoved != null)
            {
                BeforeVehicleMoved(this, e);
                return !e.CancelSelect;
            }
            return true;
        }
     
        private void OnVehicleMoved(VehicleMoveEventArgs e)
        {
            // Проверка на подписку событию
            if(VehicleMoved != null)
            {
                VehicleMoved(this, e);
            }
        }
        public void OnVehicleSelected(VehicleSelectedEventArgs e)
        {
            if (VehicleSelected != null)
            {
                VehicleSelected(this,e);
            }
        }
        /// <summary>
        /// Subscribers see the proposed state in NewSelected and can veto it through CancelSelect;
        /// the result is true when the change may go ahead.
        /// </summary>
        public bool OnBeforeVehicleSelected(bool newSelected)
        {
            if (BeforeVehicleSelected != null)
            {
                BeforeVehicleSelectedEventArgs e = new BeforeVehicleSelectedEventArgs {
                    NewSelected = newSelected
                };
                BeforeVehicleSelected(this, e);
                return !e.CancelSelect;
            }
            return true;
        }
        #endregion 

        #region Properties
        private Control Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }
        /// <summary>
        /// Set by a press inside ClientArea and cleared on release; while it is true, mouse moves
        /// and releases raise the movement events and Paint draws the red outline.
        /// </summary>
        private bool m_Selected;
        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }



        private Point m_PreviousSelectCell;
        public Point PreviousSelectCell
        {
            get { return m_PreviousSelectCell; }
            set { m_PreviousSelectCell = value; }
        }

        private Point m_PreviousSelectPoint;
        public Point PreviousSelectPoint
        {
            get { return m_PreviousSelectPoint; }
            set { m_PreviousSelectPoint = value; }
        }

        /// <summary>
        /// Only affects painting: it adds a blue-violet outline and has no effect on mouse
        /// handling.
        /// </summary>
        private bool m_Highlighted;
        public bool Highlighted
        {
            get { return m_Highlighted; }
            set { m_Highlighted = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The owner must be non-null because Attach subscribes to its mouse events at once; those
        /// subscriptions last until Dispose.
        /// </summary>
        public VehicleControl(Control owner, Rectangle clientArea)
        {
            Owner = owner;
            ClientArea = clientArea;
            // слушаем события на форме
            Attach(owner);
        }

        #endregion

        #region Methods

        void Attach(Control owner)
        {
            owner.MouseDown += new MouseEventHandler(owner_MouseDown);
            owner.MouseUp += new MouseEventHandler(owner_MouseUp);
            owner.MouseMove += new MouseEventHandler(owner_MouseMove);
        }

      
        void owner_MouseMove(object sender, MouseEventArgs e)
        {
            if (Selected)
                 if(OnVehicleMoving(new VehicleMovingEventArgs(new Point(e.X, e.Y))))
                    Owner.Invalidate();
        }

        /// <summary>
        /// Selected is cleared whenever the button is released during a selection, even when
        /// BeforeVehicleMoved refuses the move; only the allowed path raises VehicleMoved and
        /// repaints.
        /// </summary>
        private void owner_MouseUp(object sender, MouseEventArgs e)
        {
            if(Selected)
            {
                // вызываем событие OnBeforeVehicleMoved
                VehicleMovingEventArgs ea = new VehicleMovingEventArgs(new Point(e.X, e.Y));
                // если разрешено перемещение
                if (OnBeforeVehicleMoved(ea))
                {
                    // вызываем событие OnVehicleMoved
                    OnVehicleMoved(new VehicleMoveEventArgs { Point = new Point(e.X, e.Y), MoveToCell = ea.MoveToCell });
                    Owner.Invalidate();
                }
                // очищаем флаг выделения
                Selected = !Selected;
            }            
        }
        // нажали на автомобиль
        void owner_MouseDown(object sender, MouseEventArgs e)
        {
            // The proposed state is the opposite of the current one, so a press on a selected
            // vehicle would offer to deselect it. In the usual press-drag-release cycle, the press
            // sets Selected to true and the release clears it.
            if (HitTest(e.X, e.Y))
                if (OnBeforeVehicleSelected(!Selected))
                {
                    // устанавливаем флаг выделения
                    Selected = !Selected;
                    Owner.Invalidate();
                    // вызываем текущее событие
                    OnVehicleSelected(new VehicleSelectedEventArgs { Point = new Point(e.X, e.Y) });
                }
        }
        #endregion
        #region Properties
        private Rectangle m_ClientArea;
        public Rectangle ClientArea
        {
            get { return m_ClientArea; }
            set { m_ClientArea = value; }
        }

        private Vehicle m_Vehicle;
        public Vehicle Vehicle
        {
            get { return m_Vehicle; }
            set { m_Vehicle = value; }
        }
        #endregion
        #region Methods 
        /// <summary>
        /// Checks hit test to vehicle
        /// </summary>
        /// <param name="x">client coordinates</param>
        /// <param name="y">client coordinates</param>
        /// <returns>true if mouse was clicked on vehicle</returns>
        public bool HitTest(int x, int y)
        {
            // Rectangle.Contains includes the left and top edges but excludes the right and bottom
            // ones, so a 50-wide area at X=100 accepts x from 100 to 149.
            return ClientArea.Contains(x, y);
        }
        private Bitmap m_VehicleBitmap;
        public Bitmap VehicleBitmap
        {
            get { return m_VehicleBitmap; }
            set { m_VehicleBitmap = value; }
        }
        /// <summary>
        /// Needs both Vehicle and VehicleBitmap to be set, and the bitmap width must not be zero.
        /// The image height comes from the bitmap's aspect ratio, not from ClientArea.Height.
        /// Example: a horizontal vehicle with Length 3 in a 150x50 area with a 300x100 bitmap gives
        /// offsetw 6 and offseth 2, so the image is 138 wide and 100*138/300 = 46 high, placed at
        /// Left+6, Top+2.
        /// </summary>
        public void Paint(Graphics graphics) 
        {
            // отступ по ширине 
            int offsetw = Vehicle.VehicleOrientation == VehicleOrientation.Horizontal ? Vehicle.Length * 2 : offset;
            // отступ по высоте
            int offseth = Vehicle.VehicleOrientation == VehicleOrientation.Vertical ? Vehicle.Length * 2 : offset;

            // The pens come from a shared cache and are not disposed here.
            Pen pen = Pens.GetPen(Color.Red);
            Pen pen2 = Pens.GetPen(Color.BlueViolet);

            // картинка для перестановки прозрачных пикселей в фотографии
            ImageAttributes imgAttrib = new ImageAttributes();
            // прозрачный цвет
            Color transparent = DrawingHelper.GetTransparentColor(VehicleBitmap);
            // для перестановки
            imgAttrib.SetColorKey(transparent, transparent);
            // прямоугольник для рисования фотографии 
            // то есть тот откуда мы будем вырезать 
            Rectangle rect = new Rectangle(0, 0, VehicleBitmap.Width, VehicleBitmap.Height);
            // find height of picture in pixels in out picture box
            int height = VehicleBitmap.Height * (ClientArea.Width - 2 * offsetw) / VehicleBitmap.Width;
            // offseth only shifts the top edge; the height is the value computed from the width
            // above.
            Rectangle destRect = new Rectangle(ClientArea.Left + offsetw, ClientArea.Top + offseth, ClientArea.Width - 2 * offsetw, height);
            // Вырезаем фотографию происходит изменение размера
            graphics.DrawImage(VehicleBitmap, destRect, rect.Left, rect.Top, rect.Width, rect.Height, GraphicsUnit.Pixel, imgAttrib);
            // The attributes object is created and released on every Paint call.
            imgAttrib.Dispose();
            if (Selected)
            {
                // Both outlines are inset by one pixel; when both flags are set, the blue-violet
                // one is drawn last and covers the red one.
                graphics.DrawRectangle(pen, ClientArea.Left + 1, ClientArea.Top + 1, ClientArea.Width - 2, ClientArea.Height - 2);
            }
            if (Highlighted)
            {
                graphics.DrawRectangle(pen2, ClientArea.Left + 1, ClientArea.Top + 1, ClientArea.Width - 2, ClientArea.Height - 2);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The bitmap is disposed before the guarded Dispose(true) path, which then detaches the
        /// owner's handlers. SuppressFinalize stops the finalizer from running afterwards.
        /// </summary>
        public void Dispose()
        {
            VehicleBitmap.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal when they have
        /// the same target and method. The disposed flag turns later calls into no-ops.
        /// </summary>
        private void Dispose(bool disposing) 
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Освободить управляемые ресурсы
                      Owner.MouseDown -= new MouseEventHandler(owner_MouseDown);
                      Owner.MouseUp -= new MouseEventHandler(owner_MouseUp);
                      Owner.MouseMove -= new MouseEventHandler(owner_MouseMove);
                }

               
                // Освободить неуправляемые ресурсы
                Owner = null;
                disposed = true;
            }
        }
        /// <summary>
        /// Passes false, so it skips the unsubscription and only clears Owner and sets the disposed
        /// flag.
        /// </summary>
        ~VehicleControl()
        {
            Dispose(false);
        }
        #endregion
    }
}
