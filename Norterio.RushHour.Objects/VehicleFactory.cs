/*
 * Builds vehicles from five-character text definitions through one shared factory instance. The
 * instance is created lazily under a lock, so concurrent first calls get the same object.
 */
namespace Norterio.RushHour.Objects
{
    public class VehicleFactory
    {
        public static VehicleFactory Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new VehicleFactory();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Each character is read by position: id, length, orientation, X, then Y. For example,
        /// "A2H03" gives id A, length 2, horizontal, at (0,3).
        /// </summary>
        public Vehicle CreateVehicle(string vehicleDefinition)
        {
            string id = vehicleDefinition.Substring(0, 1);
            int length = int.Parse(vehicleDefinition.Substring(1, 1));

            // Any character other than V, including H, gives Horizontal.
            VehicleOrientation orientation = vehicleDefinition.Substring(2, 1) == "V" ? VehicleOrientation.Vertical : VehicleOrientation.Horizontal;

            System.Drawing.Point location = new System.Drawing.Point();
            location.X = int.Parse(vehicleDefinition.Substring(3, 1));
            location.Y = int.Parse(vehicleDefinition.Substring(4, 1));

            return new Vehicle(id, length, location, orientation);
        }
        #region Static Parameters

        private static readonly object padlock = new object();
        private static VehicleFactory instance = null;
        #endregion
    }
}
