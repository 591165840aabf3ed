/*
 * Declares the delegate types behind the vehicle events. Most pass the VehicleControl as a typed
 * sender; VehicleSelectedEventHandler takes Object, so BoardControl casts it. UpdateStatusDelegate
 * is the parameterless callback passed to Invoke to run work on the UI thread.
 */
using System;
using System.Windows.Forms;
using Norterio.RushHour.Objects;
using Norterio.RushHour.Controls;
using Norterio.Common.Drawing;
using Microsoft.WindowsCE.Forms;
using Norterio.Common.CustomControls.Controls;

namespace Norterio.RushHour.Controls
{
    #region EventHandler
    public delegate void BeforeVehicleSelectedEventHandler(VehicleControl sender, BeforeVehicleSelectedEventArgs e);
    public delegate void UpdateStatusDelegate();
    public delegate void VehicleSelectedEventHandler(Object sender, VehicleSelectedEventArgs e);
    public delegate void VehicleMovingEventHandler(VehicleControl sender, VehicleMovingEventArgs e);
    public delegate void VehicleMoveEventHandler(VehicleControl sender, VehicleMoveEventArgs e);
    #endregion
}
