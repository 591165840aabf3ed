/*
 * Holds the language and sound settings and raises LanguageChanged only when the language really
 * changes, after pointing the shared ResourceManager at the new culture. Load reads an XML file
 * and copies its values through the property setters, so a loaded language that differs from the
 * current one still raises the event for existing subscribers; Save writes the same two public
 * properties.
 */
#region Namespaces

using System;
using Norterio.Common.Localization;
using System.Xml.Serialization;
using System.IO;

#endregion

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// This object represents the game's options
    /// </summary>
    public class Options
    {
        #region Properties

        /// <summary>
        /// Backing delegate for LanguageChanged; GameManager subscribes to it and relays the event
        /// outward.
        /// </summary>
        private EventHandler languageChanged;

        /// <summary>
        /// Starts as English, the language of the resource manager's starting culture, so that
        /// choosing Russian (the enum's zero) counts as a change.
        /// </summary>
        private SelectedLanguage selectedLanguage = SelectedLanguage.English;

        private bool enableSounds;

        public bool EnableSounds
        {
            get { return enableSounds; }
            set { enableSounds = value; }
        }

        #endregion

        #region Events

        public event EventHandler LanguageChanged
        {
            add
            {
                languageChanged += value;
            }
            remove
            {
                languageChanged -= value;
            }
        }

        private void InvokeLanguageChanged(EventArgs e)
        {
            var handler = languageChanged;
            if (handler != null) handler(this, e);
        }
        #endregion

        public SelectedLanguage SelectedLanguage
        {
            get { return selectedLanguage; }
            set 
            {
                // Assigning the current language does nothing; otherwise the culture switches
                // before handlers run, so they already read strings in the new language.
                if (selectedLanguage != value)
                {
                    selectedLanguage = value;
                    //Notify the application that the language has changed
                    ResourceManager.Instance.Culture =
                        LanguageHelper.GetCultureInfo(value);
                    InvokeLanguageChanged(new EventArgs());
                }
            }
        }

        public void Load(string fileName)
        {
            XmlSerializer serializer =
                new XmlSerializer(typeof(Options));
            serializer.UnknownNode += serializer_UnknownNode;
            serializer.UnknownAttribute 
                += serializer_UnknownAttribute;

            using (FileStream readStream = 
                new FileStream(fileName, FileMode.Open))
            {
                // Deserializing builds a separate Options through its own setters, so its
                // SelectedLanguage setter can switch the culture too, with no subscribers; the
                // assignment below raises the event on this instance. A missing file throws, since
                // FileMode.Open does not create one.
                Options loadedOptions = (Options)serializer.Deserialize(readStream);
                this.SelectedLanguage = loadedOptions.SelectedLanguage;
                this.EnableSounds = loadedOptions.EnableSounds;
            }
        }

        /// <summary>
        /// Empty, so unknown attributes and nodes in the file are skipped.
        /// </summary>
        static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {

        }

        static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {

        }

        public void Save(string fileName)
        {
            var serializer = new XmlSerializer(typeof(Options));
            using (TextWriter writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, this);
            }    
        }
       
    }
}
