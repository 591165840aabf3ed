/*
 * Entry point: registers the executing assembly with the shared ResourceManager so that string
 * lookups resolve its resources, then runs the message loop on the host form from HostFactory.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Norterio.Common.Localization;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Controls;
using Microsoft.WindowsCE.Forms;


namespace Norterio.RushHour
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
			ResourceManager.Instance.CallingAssembly =  Assembly.GetExecutingAssembly();
			Application.Run(HostFactory.GetHostForm<BaseForm>());
        }
    }
}
