/*
 * Loads localized strings and objects from the Properties.Resources table of a host assembly and
 * tells subscribers when the lookup culture changes. One shared instance holds the assembly, the
 * resource manager built from it and the current culture. CallingAssembly must be set first, since
 * both lookup methods throw until it has built the manager. The Control overloads turn a control
 * into a key through GetResourceName and then use the same lookup.
 */
namespace Norterio.Common.Localization
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using System.Text;
	using System.Windows.Forms;

	/// <remarks>A singleton that provides localization services.  Notification
	/// of changes is obtained via subscribing to the CultureChanged event.</remarks>
	public sealed class ResourceManager
	{
		#region constructors

		private ResourceManager()
		{
		}

		#endregion constructors

		#region public properties

		#region Instance

		public static ResourceManager Instance
		{
			get
			{
				return Nested.instance;
			}
		}

		// The inner class that's used to ensure only one instance of the singleton exists,
		// and provides the lazy loading
		private class Nested
		{
			internal static readonly ResourceManager instance = new ResourceManager();

			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static Nested()
			{
			}
		}

		#endregion Instance

		#region CallingAssembly

		private Assembly _assy = null;

		/// <summary>
		/// The <see cref="System.Reflection.Assembly"/> from which resources are loaded
		/// </summary>
		public Assembly CallingAssembly
		{
			get
			{
				return this._assy;
			}
			set
			{
				try
				{
					this._assy = value;
					var asmName = this._assy.GetName().Name; 
					// The base name is the assembly's simple name plus ".Properties.Resources", so
					// an assembly named Norterio.SetGame is read from
					// Norterio.SetGame.Properties.Resources.
					this._rm = new System.Resources.ResourceManager(string.Format("{0}.{1}.{2}", asmName, "Properties", "Resources"), this._assy);
					if (this._rm == null)
					{
						throw (new InvalidOperationException("Unable to create the ResourceManager."));
					}
				}
				catch
				{
					// Any failure, including a null value whose GetName call throws, clears both
					// fields before rethrowing. Later lookups then fail with the
					// InvalidOperationException instead of reading a half-set state.
					this._assy = null;
					this._rm = null;
					throw;
				}
			}
		}				

		#endregion CallingAssembly
		#region Culture info

		/// <summary>
		/// Starts as the invariant culture, so until a language is chosen, lookups read the neutral
		/// resources.
		/// </summary>
		private CultureInfo _ci = CultureInfo.InvariantCulture;
		private System.Resources.ResourceManager _rm;

		/// <summary>
		/// The <see cref="CultureInfo"/> that is used when obtaining resources
		/// </summary>
		public CultureInfo Culture
		{
			get
			{
				return this._ci;
			}
			set
			{
				// The event fires only when the new culture differs by Equals, so assigning the
				// same culture again notifies nobody.
				if (!this._ci.Equals(value))
				{
					this._ci = value;
					// Copying the delegate first means that a handler removed between the null
					// check and the call cannot cause a null invocation.
					var hdlr = this.cultureChanged;
					if (hdlr != null)
					{
						hdlr(this, new System.EventArgs());
					}
				}
			}
		}

		#endregion Culture info

		#endregion public properties

		#region public methods

		#region GetString

		/// <summary>
		/// Gets a string from the localized resources
		/// </summary>
		/// <param name="name">the name of the specific string value</param>
		/// <returns>The localized string value if it exists, otherwise null</returns>
		public string GetString(string name)
		{
			if (this._rm != null)
			{
				// The lookup falls back through parent cultures to the neutral resources and
				// yields null when no table has the name.
				return this._rm.GetString(name, this._ci);
			}
			throw (new InvalidOperationException("The internal System.Resources.ResourceManager is null.  Make sure that the CallingAssembly property has a valid reference to the assembly being localized prior to calling this method."));
		}

		/// <summary>
		/// Gets a string from the localized resources
		/// </summary>
		/// <param name="c">The control whose string value is to be retrieved</param>
		/// <returns>The localized string value if it exists, otherwise the default string</returns>
		public string GetString(Control c)
		{
			return this.GetString(this.GetResourceName(c));
		}

		#endregion GetString

		#region GetObject

		/// <summary>
		/// Gets an object from the localized resources
		/// </summary>
		/// <param name="name">the name of the specific object</param>
		/// <returns>The localized object if it exists, otherwise the default object</returns>
		public object GetObject(string name)
		{
			if (this._rm != null)
			{
				return this._rm.GetObject(name, this._ci);
			}
			throw (new InvalidOperationException("The internal System.Resources.ResourceManager is null.  Make sure that the CallingAssembly property has a valid reference to the assembly being localized prior to calling this method."));
		}

		/// <summary>
		/// Gets an object from the localized resources
		/// </summary>
		/// <param name="c">The control whose object is to be retrieved</param>
		/// <returns>The localized object if it exists, otherwise the default object</returns>
		public object GetObject(Control c)
		{
			return this.GetObject(this.GetResourceName(c));
		}
		
		public string GetResourceName(System.Windows.Forms.Control c)
		{
			// The control must sit inside a top-level control, since a null TopLevelControl makes
			// the ToString call throw.
			return this.GetResourceName(c.TopLevelControl.ToString(), c.Name);
		}

		public string GetResourceName(System.Windows.Forms.Control topLevel, string name)
		{
			return this.GetResourceName(topLevel.ToString(), name);
		}

		public string GetResourceName(string topLevelName, string name)
		{
			string topLevel = string.Empty;
			// Only the part after the last dot is kept, and every dot in the joined key becomes an
			// underscore: "Norterio.SetGame.MainForm" with "btnStart" gives "MainForm_btnStart".
			if (topLevelName.LastIndexOf('.') != -1)
			{
				topLevel = topLevelName.Substring(topLevelName.LastIndexOf('.') + 1, topLevelName.Length - (topLevelName.LastIndexOf('.') + 1));
			}
			else
			{
				topLevel = string.Copy(topLevelName);
			}

			return string.Format("{0}.{1}", topLevel, name).Replace(".", "_");
		}

		#endregion GetObject 

		#endregion public methods

		#region event implementation

		private System.EventHandler cultureChanged = null;

		public event System.EventHandler CultureChanged
		{
			// Adds and removes are serialized on the instance, while the Culture setter invokes
			// its copied delegate outside that lock.
			add { lock (this){ this.cultureChanged += value; } }
			remove { lock (this){ this.cultureChanged -= value; } }
		}

		#endregion event implementation
	}
}
