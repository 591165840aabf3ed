/*
 * Points the shared localization resource manager at this assembly, then runs the main game form
 * on this thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace Norterio.SetGame
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Norterio.Common.Localization.ResourceManager.Instance.CallingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            Application.Run(new SetGameForm());
        }
    }    
}
