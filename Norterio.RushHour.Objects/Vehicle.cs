#region Namespaces

using System;
using System.Drawing;

#endregion

namespace Norterio.RushHour.Objects
{
    public class Vehicle
    {
        #region Members
        #region Events

        private EventHandler vehicleMoved;

        private EventHandler vehicleMoveFinished;

        #endregion Events


        private int length;
        private Point initialLocation;
        private Point currentLocation;
        private VehicleOrientation vehicleOrientation;
        private string id;
        #endregion

        public int Length
        {
            get { return length; }
            private set { length = value; }
        }

        public string ImageResourceId
        {
            get
            {
                // The image key is the id plus "H" or "V" for the orientation.
                return string.Format("{0}{1}", Id,
                    VehicleOrientation == VehicleOrientation.Horizontal ? "H" : "V");
            }
        }

        public Point InitialLocation
        {
            get { return initialLocation; }
            private set { initialLocation = value; }
        }

        public Point CurrentLocation
        {
            get { return currentLocation; }
            internal set { currentLocation = value; }
        }

        public VehicleOrientation VehicleOrientation
        {
            get { return vehicleOrientation; }
            private set { vehicleOrientation = value; }
        }

        public string Id
        {
            get { return id; }
            private set { id = value; }
        }

        public bool IsRedCar
        {
            get { return Id == "X"; }
        }

        /// <summary>
        /// This event will be thrown when the vehicle is ready to be repaint once again
        /// For repainting, the "VehicleRectangle" property should be used to draw it as a rectangle
        /// </summary>
        public event EventHandler VehicleMoved
        {
            add
            {
                vehicleMoved += value;
            }
            remove
            {
                vehicleMoved -= value;
            }
        }

        public event EventHandler VehicleMoveFinished
        {
            add
            {
                vehicleMoveFinished += value;
            }
            remove
            {
                vehicleMoveFinished -= value;
            }
        }

        private void InvokeVehicleMoveFinished(EventArgs e)
        {
            var handler = vehicleMoveFinished;
            if (handler != null) handler(this, e);
        }

        private void InvokeVehicleMoved(EventArgs e)
        {
            var vehicleMovedHandler = vehicleMoved;
            if (vehicleMovedHandler != null) vehicleMovedHandler(this, e);
        }

        /// <summary>
        /// This property will evaluate at run time (therefore it is INSTANT)
        /// the vehicle rectangle based on the initial location and the orientation
        /// to determine where this vehicle is located 
        /// </summary>
        public Rectangle VehicleRectangle
        {
            get
            {
                Point p = CurrentLocation;
                // Width and height are the last-cell offset, not the size: a horizontal car of
                // length 2 at (1,2) gives Left=1, Right=2, Top=Bottom=2.
                return new Rectangle(p.X,
                                     CurrentLocation.Y,
                                     VehicleOrientation == VehicleOrientation.Vertical ? 0 : Length - 1,
                                     VehicleOrientation == VehicleOrientation.Horizontal ? 0 : Length - 1);
            }
        }

        /// <summary>
        /// This function returns the rectangle that would be drawn if the vehicle
        /// would be moced to the given start point.
        /// We use this function to pre-check the swim path of a vehicle
        /// and determine whether a move is valid or not
        /// </summary>
        public Rectangle GetVehicleRectangleFromStartPoint(Point startPoint)
        {
            return new Rectangle(startPoint.X ,
                                 startPoint.Y,
                                 VehicleOrientation == VehicleOrientation.Vertical ? 0 : Length - 1,
                                 VehicleOrientation == VehicleOrientation.Horizontal ? 0 : Length - 1);

        }

        public void MoveTo(Point point)
        {
            // The location is set without CheckMove; callers must check it first. The move event
            // then raises the exit check and the move count.
            CurrentLocation = point;
            InvokeVehicleMoved(new EventArgs());
        }

        public Vehicle(string id, int length, Point location, VehicleOrientation vehicleOrientation)
        {
            this.Id = id;
            this.Length = length;
            this.InitialLocation = location;
            this.VehicleOrientation = vehicleOrientation;
            // The current and initial location both start at the same point, so ResetPuzzle can
            // restore it.
            this.CurrentLocation = location;
        }
    }
}
