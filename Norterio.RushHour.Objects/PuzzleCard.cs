/*
 * Holds one puzzle board: its number, its difficulty and a text definition that Load turns into
 * vehicles and a solution. Each vehicle's move runs through vehicle_VehicleMoved, which first
 * checks whether the red car covers the exit cell and raises RedCarExit, then raises VehicleMoved;
 * GameManager hooks both to mark the puzzle done and to count moves. CheckMove tests a proposed
 * start cell against the board bounds, the vehicle's axis and the other vehicles. Load must run
 * before CreateVehicles, GetVehicleOnCell, CheckMove or ResetPuzzle, since they all use Vehicles.
 */
#region Namespaces

using System;
using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace Norterio.RushHour.Objects
{

    public class PuzzleCard
    {
        #region Members
        /// <summary>
        /// Dimensions of the board are fixed
        /// </summary>
        public const int Dimension = 6;

        private EventHandler vehicleMoved;

        private Difficulty difficulty;
        private string puzzleNumber;
        private string puzzleDefinition;
        /// <summary>
        /// Null until Load runs; GameManager tests it to decide whether a card must be loaded
        /// before it reads the step count.
        /// </summary>
        private PuzzleSolution puzzleSolution;
        private VehicleCollection vehicles;

        #endregion

        public Difficulty Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        /// <summary>
        /// Serialized, and the key under which PuzzleCardCollection and the puzzle states find this
        /// card.
        /// </summary>
        public string PuzzleNumber
        {
            get { return puzzleNumber; }
            set { puzzleNumber = value; }
        }

        public string PuzzleDefinition
        {
            get { return puzzleDefinition; }
            set { puzzleDefinition = value; }
        }

        [XmlIgnore]
        public string RedCarId { get { return "X"; } }

        [XmlIgnore]
        public Point ExitPoint { get { return new Point(Dimension - 1, 2); } }

        [XmlIgnore]
        public PuzzleSolution PuzzleSolution
        {
            get { return puzzleSolution; }
            private set { puzzleSolution = value; }
        }

        [XmlIgnore]
        public VehicleCollection Vehicles
        {
            get { return vehicles; }
            private set { vehicles = value; }
        }
        
        /// <summary>
        /// This event will be thrown when the red car exits from the exit point
        /// </summary>
        public event EventHandler RedCarExit
        {
            add
            {
                RedCarExitDelegate += value;
            }
            remove
            {
                RedCarExitDelegate -= value;
            }
        }
        /// <summary>
        /// Backing delegate for RedCarExit; XmlIgnore keeps this public field out of the XML.
        /// </summary>
        [XmlIgnore]
        public EventHandler RedCarExitDelegate;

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

        private void InvokeRedCarExit(EventArgs e)
        {
            var redCarExit = RedCarExitDelegate;
            if (redCarExit != null) redCarExit(this, e);
        }

        private void InvokeVehicleMoved(EventArgs e)
        {
            var handler = vehicleMoved;
            if (handler != null) handler(this, e);
        }

        public PuzzleCard()
        {
        }

        public PuzzleCard(string puzzleNumber, Difficulty difficulty, string puzzleDefinition)
        {
            PuzzleNumber = puzzleNumber;
            Difficulty = difficulty;
            PuzzleDefinition = puzzleDefinition;
        }

        /// <summary>
        /// As the puzzle is formed by: PuzzleCard | VehicleList
        /// We need to separate the vehicle definition from the puzzle definition
        /// then load the vehicles, and the puzzle as well 
        /// </summary>
        public void Load()
        {
            // A fresh collection on each Load drops the vehicles of an earlier load, along with
            // the handlers hooked to them, so a reload starts from the initial layout.
            Vehicles = new VehicleCollection();
            string[] puzzleComponents = PuzzleDefinition.Split('|');
            // Exactly one '|' is required, with vehicles before it and the solution after it;
            // anything else throws.
            if (puzzleComponents.Length != 2)
            {
                throw new IndexOutOfRangeException();
            }
            CreateVehicles(puzzleComponents[0]);
            PuzzleSolution = new PuzzleSolution(puzzleComponents[1]);
        }

        public void CreateVehicles(string vehiclesDefinition)
        {
            string[] vehiclesArray = vehiclesDefinition.Split(',');
            foreach (String vehicleString in vehiclesArray)
            {
                // Each vehicle is hooked before it is added; two vehicles with the same Id throw,
                // since VehicleCollection is keyed by Id.
                Vehicle v = VehicleFactory.Instance.CreateVehicle(vehicleString);
                v.VehicleMoved += vehicle_VehicleMoved;
                Vehicles.Add(v);
            }
        }
        
        void vehicle_VehicleMoved(object sender, EventArgs e)
        {
            // The exit check comes first, so GameManager marks the puzzle completed before it
            // counts the move that finished it.
            CheckRedCarExit();
            InvokeVehicleMoved(e);
        }

        /// <summary>
        /// If after a vehicle move the red car lies ON the exit cell, we must
        /// invoke the RedCarExit event
        /// </summary>
        /// <returns></returns>
        private void CheckRedCarExit()
        {
            // Any vehicle covering the exit cell is found, but only the red car's Id raises the
            // event.
            Vehicle redCar = GetVehicleOnCell(ExitPoint);
            if (redCar != null && redCar.Id == RedCarId)
            {
                InvokeRedCarExit(new EventArgs());
            }
        }

        public Vehicle GetVehicleOnCell(Point cell)
        {
            foreach (Vehicle v in Vehicles)
            {
                // Rectangle widths are Length - 1, so Right and Bottom are the last occupied cells
                // and all four bounds are inclusive; a horizontal length-2 car at (4, 2) gives
                // Left 4 and Right 5, so it covers ExitPoint. The first match in collection order
                // is returned.
                if (v.VehicleRectangle.Top <= cell.Y &&
                    v.VehicleRectangle.Left <= cell.X &&
                    v.VehicleRectangle.Bottom >= cell.Y &&
                    v.VehicleRectangle.Right >= cell.X)
                    return v;
            }
            return null;
        }

        private bool CheckPointForDimensions(Point pointToCheck)
        {
            // True only when both coordinates are between 0 and 5.
            return !(pointToCheck.X >= PuzzleCard.Dimension ||
                        pointToCheck.Y >= PuzzleCard.Dimension ||
                        pointToCheck.X < 0 || pointToCheck.Y < 0);
        }

        public bool CheckMove(Vehicle vehicle, Point moveTo)
        {
            if (!CheckPointForDimensions(moveTo)) return false;

            // A vertical vehicle may only change row and a horizontal one only column.
            if (vehicle.VehicleOrientation == VehicleOrientation.Vertical &&
                moveTo.X != vehicle.CurrentLocation.X) return false;
            if (vehicle.VehicleOrientation == VehicleOrientation.Horizontal &&
                moveTo.Y != vehicle.CurrentLocation.Y) return false;

            Rectangle newRectangle = vehicle.GetVehicleRectangleFromStartPoint(moveTo);

            //Check the new rectangle drawn starting from moveTo point for
            //intersection with other vehicles
            //We don't use Linq here as this is heavily called
            if (vehicle.CurrentLocation.Y == moveTo.Y)
            {
                // Scans from the lower to the higher of the current and target start column on the
                // vehicle's row, skipping the vehicle itself by Id. Moving a length-2 car from (1,
                // 2) to (3, 2) checks columns 1 to 3; the rectangle loop below adds column 4.
                for (int i = vehicle.CurrentLocation.X < moveTo.X ?
                        vehicle.CurrentLocation.X : moveTo.X;
                     i <= (vehicle.CurrentLocation.X > moveTo.X ?
                        vehicle.CurrentLocation.X : moveTo.X); i++)
                {
                    Vehicle vehicleOnCell = GetVehicleOnCell
                        (new Point(i, vehicle.CurrentLocation.Y));
                    if (vehicleOnCell != null && vehicleOnCell.Id != vehicle.Id) return false;
                }
            }
            if (vehicle.CurrentLocation.X == moveTo.X)
            {
                for (int i = vehicle.CurrentLocation.Y < moveTo.Y ?
                        vehicle.CurrentLocation.Y : moveTo.Y;
                     i <= (vehicle.CurrentLocation.Y > moveTo.Y ?
                        vehicle.CurrentLocation.Y : moveTo.Y); i++)
                {
                    Vehicle vehicleOnCell = GetVehicleOnCell
                        (new Point(vehicle.CurrentLocation.X, i));
                    if (vehicleOnCell != null && vehicleOnCell.Id != vehicle.Id) return false;
                }
            }

            // Checks every cell the vehicle would occupy; the bounds test catches a tail past the
            // edge, as a length-3 horizontal car moved to (4, 2) reaches column 6.
            for (int i = newRectangle.Left; i <= newRectangle.Right; i++)
            {
                for (int j = newRectangle.Top; j <= newRectangle.Bottom; j++)
                {
                    Point cell = new Point(i, j);
                    Vehicle vehicleOnCell = GetVehicleOnCell(cell);
                    if (vehicleOnCell != null && vehicleOnCell.Id != vehicle.Id) return false;
                    if (!CheckPointForDimensions(cell)) return false;
                }
            }

            return true;
        }

        public void ResetPuzzle()
        {
            foreach (Vehicle v in Vehicles)
            {
                // Sets the location directly instead of calling MoveTo, so no VehicleMoved fires
                // and the move count and completion stay as they are.
                v.CurrentLocation = v.InitialLocation;
            }
        }
    }
}
