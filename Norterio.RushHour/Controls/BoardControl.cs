/*
 * Hosts the puzzle board: it lays out a grid inside the control, creates one VehicleControl for
 * each vehicle of the loaded PuzzleCard, and paints the grid first and the vehicles over it. A
 * drag is turned into cell moves: each pointer position maps to a cell, the difference from the
 * last selected cell gives a candidate location, and PuzzleCard.CheckMove must accept it before
 * the vehicle and its client area move. LoadPuzzle needs a prior resize, because BoardRectangle is
 * set only in OnResize and GridStep is 0 before that. The solution replay runs on a worker thread
 * and marshals rectangle updates to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norterio.Common.CustomControls.Controls;
using System.Windows.Forms;
using System.Drawing;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;
using Caches = Norterio.Common.Drawing.Caches;
using Norterio.RushHour.Objects;
using Norterio.Common.UI;
using System.Reflection;
using Norterio.Common.UI.Controls;

namespace Norterio.RushHour.Controls
{
    internal class BoardControl : ExtendedControlBase
    {
        public BoardControl()
        {
            BackColor = Color.Black;
        }

        /// <summary>
        /// The required clicks count required to perform an easter egg.
        /// </summary>
        private const int showEasterEggCount = 5;

        #region Events
        /// <summary>
        /// Raised after the engine sound when the loaded card reports its red car exit on the UI
        /// thread.
        /// </summary>
        public event EventHandler RedCarExited;

        private void InvokeRedCarExited(EventArgs e)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a handler is removed meanwhile.
            EventHandler handler = RedCarExited;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Hold the mounting of clicks on red car. Used to countdown to Easter Egg
        /// </summary>
        private int redCarClicked;

        /// <summary>
        /// Corner size in pixels of the rounded outer border drawn by DrawGrid.
        /// </summary>
        private int offset = 10;

        #region Fileds
        /// <summary>
        /// Dictionary of all vehicles, key is id, value is control
        /// </summary>
        private readonly Dictionary<string, VehicleControl> Vehicles = new Dictionary<string, VehicleControl>();

        /// <summary>
        /// When false, every selection attempt is cancelled in
        /// vehicleControl_BeforeVehicleSelected.
        /// </summary>
        private bool enableVehicleMoving = true;

        /// <summary>
        /// Source puzzle card
        /// </summary>
        private PuzzleCard puzzleCard;

        /// <summary>
        /// Main play area (board)
        /// </summary>
        private Rectangle boardRectangle;

        #endregion
        
        #region Properties
        #region PuzzleCard
        /// <summary>
        /// Source puzzle card
        /// </summary>
        public PuzzleCard PuzzleCard
        {
            get
            {
                return puzzleCard;
            }

            private set
            {
                puzzleCard = value;
            }
        }
        #endregion
        private Rectangle BoardRectangle
        {
            get
            {
                return boardRectangle;
            }

            set
            {
                boardRectangle = value;
            }
        }

        /// <summary>
        /// Integer division sets the cell size: a 306-pixel-wide control gives a 300-pixel board,
        /// and with a Dimension of 6 that is 50 per cell. Any remainder stays unused at the right.
        /// Rows use the same step, so the board is treated as square.
        /// </summary>
        private int GridStep
        {
            get
            {
                return BoardRectangle.Width / PuzzleCard.Dimension;
            }
        }

        public bool EnableVehicleMoving
        {
            get
            {
                return enableVehicleMoving;
            }

            set
            {
                enableVehicleMoving = value;
            }
        }
        #endregion
        
        #region Overrided methods
        protected override void OnResize(EventArgs e)
        {
            Rectangle rect = ClientRectangle;
            // Leaves a 3-pixel margin on every side, so a 306x306 control gets a 300x300 board at
            // (3,3).
            rect.Inflate(-3, -3);
            BoardRectangle = rect;

            base.OnResize(e);
        }
        #endregion
        
        /// <summary>
        /// Replaces any existing vehicle controls with new ones for the given card and resets the
        /// easter-egg count. Call it only after the control has been sized and given a Parent.
        /// </summary>
        public void LoadPuzzle(PuzzleCard puzzleCard)
        {
            if (Vehicles.Count() > 0)
            {
                Clear();
            }

            PuzzleCard = puzzleCard;
            // Removing the handler first keeps it from being attached twice when the same card is
            // loaded again.
            PuzzleCard.RedCarExit -= new EventHandler(PuzzleCard_RedCarExit);
            PuzzleCard.RedCarExit += new EventHandler(PuzzleCard_RedCarExit);
            
            foreach (Vehicle vehicle in PuzzleCard.Vehicles)
            {
                // The control's pixel rectangle comes from the vehicle's current cell and the
                // current GridStep.
                VehicleControl vehicleControl = new VehicleControl(this, GetVehicleClientArea(vehicle));
                vehicleControl.Vehicle = vehicle;
                // The image is an embedded resource named from ImageResourceId; for example, an id
                // of 3 loads Norterio.RushHour.vehicleImages.3.jpg.
                vehicleControl.VehicleBitmap = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("Norterio.RushHour.vehicleImages.{0}.jpg", vehicle.ImageResourceId)));
                vehicleControl.BeforeVehicleMoved += new VehicleMovingEventHandler(vehicleControl_BeforeVehicleMoved);
                vehicleControl.BeforeVehicleSelected += new BeforeVehicleSelectedEventHandler(vehicleControl_BeforeVehicleSelected);
                vehicleControl.VehicleMoved += new VehicleMoveEventHandler(vehicleControl_VehicleMoved);
                vehicleControl.VehicleMoving += new VehicleMovingEventHandler(vehicleControl_VehicleMoving);
                vehicleControl.VehicleSelected += new VehicleSelectedEventHandler(vehicleControl_VehicleSelected);

                // Dictionary.Add throws on a repeated Id, so the vehicle ids on a card must be
                // unique.
                Vehicles.Add(vehicleControl.Vehicle.Id, vehicleControl);
            }

            redCarClicked = 0;
            // Repaints the whole parent; Parent must not be null here.
            Parent.Invalidate();
        }

        private void PuzzleCard_RedCarExit(object sender, EventArgs e)
        {
            // A notification raised off the UI thread is dropped rather than marshalled, so
            // RedCarExited fires only for exits reported on the UI thread.
            if (InvokeRequired)
            {
                return;
            }

            UIHelper.PlayEngine();
            InvokeRedCarExited(new EventArgs());
        }

        #region GetVehicleClientArea
        /// <summary>
        /// Get location (as Rectangle) of vehicle on the board
        /// </summary>
        /// <returns>Rectangle - location of the vehicle</returns>
        private Rectangle GetVehicleClientArea(Vehicle vehicle)
        {
            int left, top, width, height;

            // Example: a horizontal car of length 2 at cell (1,2), with GridStep 50 on a board at
            // (3,3), gets the rectangle (53, 103, 100, 50).
            left = vehicle.CurrentLocation.X * GridStep + BoardRectangle.Left;
            top = vehicle.CurrentLocation.Y * GridStep + BoardRectangle.Top;

            width = vehicle.VehicleOrientation == VehicleOrientation.Horizontal ? vehicle.Length * GridStep : GridStep;
            height = vehicle.VehicleOrientation == VehicleOrientation.Vertical ? vehicle.Length * GridStep : GridStep;

            return new Rectangle(left, top, width, height);
        }
        #endregion
        
        #region CheckEasterEgg
        /// <summary>
        /// Selecting the red car counts up, and selecting any other vehicle resets the count. After
        /// five red-car selections in a row, the solution replay starts and the count returns to
        /// zero.
        /// </summary>
        private void CheckEasterEgg(VehicleControl vehicleSender)
        {
            if (vehicleSender.Vehicle.IsRedCar)
            {
                redCarClicked++;
            }
            else
            {
                redCarClicked = 0;
            }

            if (redCarClicked == showEasterEggCount)
            {
                DrawSolution();
                redCarClicked = 0;
            }
        }
        #endregion
        

        #region Events on VehicleControl


        #region vehicleControl_VehicleSelected
        /// <summary>
        /// VehicleControl_VehicleSelected event handler
        /// </summary>
        private void vehicleControl_VehicleSelected(object sender, VehicleSelectedEventArgs e)
        {
            VehicleControl vehicleSender = (VehicleControl)sender;
            CheckEasterEgg(vehicleSender);

            // Stores the grabbed cell and pixel point; VehicleMoving measures each later drag step
            // from this cell.
            vehicleSender.PreviousSelectCell = HitTest(e.Point);
            vehicleSender.PreviousSelectPoint = e.Point;
        }
        #endregion

        #region vehicleControl_VehicleMoving
        /// <summary>
        /// VehicleControl_OnVehicleMoving event handler
        /// </summary>
        private void vehicleControl_VehicleMoving(object sender,  VehicleMovingEventArgs e)
        {
            // Don't allow move during showing solution
            if (GameManager.Instance.IsDrawingSolution)
            {
                return;
            }

            VehicleControl vehicleSender = (VehicleControl)sender;

            // Moves that stay inside one cell do nothing, so a drag acts only when the pointer
            // crosses a cell boundary.
            Point currentCell = HitTest(e.Point);
            // Check if move is needed, use cell location
            if (currentCell.X == vehicleSender.PreviousSelectCell.X && currentCell.Y == vehicleSender.PreviousSelectCell.Y)
            {
                return;
            }

            // Example: grabbed at cell (2,1) and now over (4,1), the difference is (2,0), so a car
            // at (1,1) is checked for a move to (3,1). Whether a jump of several cells or across
            // the car's axis is allowed is decided by CheckMove.
            Point cellDiff = CalculateDifference(vehicleSender.PreviousSelectCell, currentCell);
            Point moveToCell = new Point(vehicleSender.Vehicle.CurrentLocation.X + cellDiff.X, vehicleSender.Vehicle.CurrentLocation.Y + cellDiff.Y);
            if (!puzzleCard.CheckMove(vehicleSender.Vehicle, moveToCell))
            {
                e.CancelSelect = true;
                return;
            }

            MoveVehicleControl(e.Point, vehicleSender, cellDiff, moveToCell);
        }

        /// <summary>
        /// Shifting the stored grab cell by the same difference keeps it under the pointer, so the
        /// next VehicleMoving compares against the cell just reached and not the original one.
        /// </summary>
        private void MoveVehicleControl(Point moveToPoint, VehicleControl vehicleSender, Point cellDiff,  Point moveToCell)
        {
            // The model moves before the client area is recomputed, because GetVehicleClientArea
            // reads CurrentLocation.
            vehicleSender.Vehicle.MoveTo(moveToCell);

            // Alter data

            vehicleSender.PreviousSelectCell = new Point(vehicleSender.PreviousSelectCell.X + cellDiff.X, vehicleSender.PreviousSelectCell.Y + cellDiff.Y);
            vehicleSender.PreviousSelectPoint = moveToPoint;

            // Update client area
            vehicleSender.ClientArea = GetVehicleClientArea(vehicleSender.Vehicle);

            // Redraw
            Invalidate();
            Parent.Invalidate();
        }
        #endregion

        #region vehicleControl_VehicleMoved
        /// <summary>
        /// VehicleControl_VehicleMoved event handler
        /// </summary>
        private void vehicleControl_VehicleMoved(VehicleControl sender, VehicleMoveEventArgs e)
        {
        }
        #endregion
        
        #region vehicleControl_BeforeVehicleSelected
        /// <summary>
        /// vehicleControl_BeforeVehicleSelected event handler
        /// </summary>
        private void vehicleControl_BeforeVehicleSelected(VehicleControl sender, BeforeVehicleSelectedEventArgs e)
        {
            // Don't allow move during showing solution
            if (GameManager.Instance.IsDrawingSolution || !EnableVehicleMoving)
            {
                e.CancelSelect = true;
                return;
            }
 
            // Play a sound
            UIHelper.PlayClick();
        }
        #endregion

        #region vehicleControl_BeforeVehicleMoved
        /// <summary>
        /// vehicleControl_BeforeVehicleMoved event handler
        /// </summary>
        private void vehicleControl_BeforeVehicleMoved(VehicleControl sender, VehicleMovingEventArgs e)
        {
        }
        #endregion
        #endregion

        #region DrawGrid
        /// <summary>
        /// Draw a grid
        /// </summary>
        /// <param name="graphics">Graphics where to draw (source of this control)</param>
        private void DrawGrid(Graphics graphics)
        {
            Pen pen = Caches.Pens.GetPen(Color.White);
            Rectangle rect = ClientRectangle;
            // Shrinking by one pixel keeps the right and bottom edges of the rounded border inside
            // the client area.
            rect.Width -= 1;
            rect.Height -= 1;
            graphics.DrawRoundedRectangle(Color.Red, BackColor, rect, new Size(offset, offset));

            // Draw horizontal and vertical lines
            for (int i = 0; i <= PuzzleCard.Dimension; i++)
            {
                // Draws Dimension+1 lines each way; with 6 cells and a step of 50 they fall at
                // board offsets 0, 50, ..., 300.
                graphics.DrawLine(pen, BoardRectangle.Left, BoardRectangle.Top + i * GridStep, BoardRectangle.Right, BoardRectangle.Top + i * GridStep);
                graphics.DrawLine(pen, BoardRectangle.Left + i * GridStep, BoardRectangle.Top, BoardRectangle.Left + i * GridStep, BoardRectangle.Bottom);
            }

            // Draw exit
            Pen exitPen = new Pen(Color.Black, 3);
            // A 3-pixel black segment on the right border covers the exit row. For example,
            // ExitPoint.Y 2 with step 50 on a board at (3,3) spans y 103 to 153.
            graphics.DrawLine(exitPen, rect.Right, BoardRectangle.Top + puzzleCard.ExitPoint.Y * GridStep, rect.Right, BoardRectangle.Top + (puzzleCard.ExitPoint.Y + 1) * GridStep);
            exitPen.Dispose();
        }
        #endregion

        /// <summary>
        /// Starts the replay on a new thread and returns at once.
        /// </summary>
        public void DrawSolution()
        {
            Thread thread = new Thread(new ThreadStart(DrawSolutionImpl));
            thread.Start();
        }

        /// <summary>
        /// Repaints from any thread: off the UI thread it calls itself again through Invoke, which
        /// waits for the UI thread.
        /// </summary>
        private void DoUpdate()
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateStatusDelegate(DoUpdate));
                return;
            }

            Invalidate();
        }

        /// <summary>
        /// Runs on the worker thread, and IsDrawingSolution blocks selecting and dragging
        /// meanwhile. The puzzle returns to its start, then each step follows a 500 ms pause, so 10
        /// steps take about 5.5 seconds. The client areas that painting reads change on the UI
        /// thread; the moves stay on this one, so the board still ignores the replay's exit.
        /// </summary>
        public void DrawSolutionImpl()
        {
            GameManager.Instance.IsDrawingSolution = true;
            // Invoke blocks until the reset is done, so the first step starts from the initial
            // layout.
            Invoke(new UpdateStatusDelegate(ResetPuzzle));
            DoUpdate();

            Thread.Sleep(500);

            foreach (PuzzleSolutionStep step in PuzzleCard.PuzzleSolution.Steps.Values)
            {
                DrawSolutionStep(step);
                DoUpdate();
                Thread.Sleep(500);
            }

            GameManager.Instance.IsDrawingSolution = false;
        }

        /// <summary>
        /// Restores the card's start positions, then recomputes each control's rectangle to match.
        /// </summary>
        public void ResetPuzzle()
        {
            PuzzleCard.ResetPuzzle();
            
            foreach (VehicleControl control in Vehicles.Values)
            {
                control.ClientArea = GetVehicleClientArea(control.Vehicle);
            }
        }

        private void DrawSolutionStep(PuzzleSolutionStep step)
        {
            // The dictionary lookup throws KeyNotFoundException if the step names an id that is
            // not on the board.
            VehicleControl vehicleControl = Vehicles[step.VehicleId];
            Vehicle vehicle = PuzzleCard.Vehicles[step.VehicleId];
            // The destination is computed from the vehicle's current location. The model changes
            // on the calling thread, and only the rectangle update is marshalled.
            vehicle.MoveTo(step.CalculateDestination(vehicle.CurrentLocation));
            Invoke(new UpdateStatusDelegate(() => vehicleControl.ClientArea = GetVehicleClientArea(vehicleControl.Vehicle)));
        }
        
        #region CalculateDifference
        /// <summary>
        /// Return difference between points
        /// </summary>
        /// <param name="selectPosition">See details</param>
        /// <param name="movingPosition">See details</param>
        /// <returns>Difference</returns>
        /// <example>
        /// If the vehicle is moved to left for one cell return value must be (-1, 0)
        /// If the vehicle is nove down for two cells return (0, 2)
        /// </example>
        private static Point CalculateDifference(Point selectPosition, Point movingPosition)
        {
            return new Point(movingPosition.X - selectPosition.X, movingPosition.Y - selectPosition.Y);
        }
        #endregion

        #region HitTest
        /// <summary>
        /// Converts a pixel point to a cell by integer division; (160,60) on a board at (3,3) with
        /// step 50 gives cell (3,1). Division truncates toward zero, so a point up to one step left
        /// of or above the board still maps to 0. If the hit cell equals previousCell, each axis
        /// can move one more cell once the pointer is at least half a cell from previousPoint.
        /// </summary>
        private Point HitTest(Point point, Point? previousCell, Point? previousPoint)
        {
            Point hitTestLocation = new Point((point.X - BoardRectangle.Left)  / GridStep, (point.Y - BoardRectangle.Top) / GridStep);

            if (previousCell.HasValue && previousPoint.HasValue && hitTestLocation.Equals(previousCell))
            {
                hitTestLocation.X += GetDirection(previousPoint.Value.X, point.X);
                hitTestLocation.Y += GetDirection(previousPoint.Value.Y, point.Y);
            }

            return hitTestLocation;
        }

        private Point HitTest(Point point)
        {
            // Plain cell lookup with no direction adjustment; the drag handlers use this form.
            return HitTest(point, null, null);
        }

        /// <summary>
        /// Returns 0 for travel under half a cell. With step 50, going from x 100 to 124 gives 0,
        /// to 125 gives 1, and to 75 gives -1.
        /// </summary>
        private int GetDirection(int source, int destination)
        {
            if (Math.Abs(source - destination) < GridStep / 2)
            {
                return 0;
            }

            return source <= destination ? 1 : -1;
        }

        #endregion

        #region Clear
        /// <summary>
        /// Clear this view. Release vehicle's controls.
        /// </summary>
        public void Clear()
        {
            // Disposes each vehicle control before emptying the dictionary, so none of them is
            // used after disposal.
            foreach (VehicleControl value in Vehicles.Values)
            {
                value.Dispose();
            }

            Vehicles.Clear();
        }
        #endregion
        
        #region Paint
        protected override void DrawBackground(ImageBasedPaintEventArgs args)
        {
            // The grid and border form the background layer, and DrawForeground draws the vehicles
            // over them.
            DrawGrid(args.Graphics);
        }

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            // Draw all vehicles
            foreach (VehicleControl vehicle in Vehicles.Values)
            {
                // Vehicles paint onto the shared Graphics in the dictionary's enumeration order.
                vehicle.Paint(args.Graphics);
            }
        }
        #endregion
    }
}
