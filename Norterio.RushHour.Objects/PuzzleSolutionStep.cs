namespace Norterio.RushHour.Objects
{
    using System.Drawing;
    public class PuzzleSolutionStep
    {
        /// <summary>
        /// For the owner's convenience, a constructor to initialize the puzzle step.
        /// </summary>
        public PuzzleSolutionStep(
            int stepNumber, string vehicleId, DriveDirection driveDirection, int driveCells)
        {
            this.StepNumber = stepNumber;
            this.DriveDirection = driveDirection;
            this.VehicleId = vehicleId;
            this.DriveCells = driveCells;
        }

        /// <summary>
        /// Gets the step driving direction.
        /// </summary>
        public DriveDirection DriveDirection { get; private set; }

        /// <summary>
        /// Gets the step driving cells.
        /// </summary>
        public int DriveCells { get; private set; }

        /// <summary>
        /// Gets the vehicle id.
        /// </summary>
        public string VehicleId { get; private set; }

        /// <summary>
        /// Gets the step number.
        /// </summary>
        public int StepNumber { get; private set; }
        
        /// <summary>
        /// Given a vehicle's initial point and DriveDirection and DriveCells property, this function will determine
        /// the final destination, taking into account only the new point - necessary for checking the swim path.
        /// </summary>
        public Point CalculateDestination(Point initialPoint)
        {
            // No bounds check: the result can be off the board, and CheckMove decides whether it
            // is valid.
            int x = initialPoint.X;
            int y = initialPoint.Y;
            switch (this.DriveDirection)
            {
                case DriveDirection.Up:
                    {
                        y -= DriveCells;
                        break;
                    }
                case DriveDirection.Down:
                    {
                        y += DriveCells;
                        break;
                    }
                case DriveDirection.Left:
                    {
                        x -= DriveCells;
                        break;
                    }
                case DriveDirection.Right:
                    {
                        x += DriveCells;
                        break;
                    }
            }
            return new Point(x, y);
        }
    }
}
