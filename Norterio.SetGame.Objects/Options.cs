/*
 * Holds the player's settings and saves or loads them as XML. Setting SimpleMode to a new value
 * raises ModeChanged, on which GameManager rebuilds the deck and restarts. Setting
 * SelectedLanguage also updates the shared ResourceManager culture. Load copies values into this
 * instance through the setters, so both side effects also happen on load.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Norterio.Common.Localization;

namespace Norterio.SetGame.Objects
{
    public class Options
    {
        private EventHandler modeChanged;
        private SelectedLanguage selectedLanguage;
        private bool simpleMode;

        public event EventHandler ModeChanged
        {
            add { modeChanged += value; }
            remove { modeChanged -= value; }
        }

        public bool EnableSounds { get; set; }

        public bool SimpleMode
        { 
            get { return simpleMode; }
            set { 
                // The event fires only on a real change. The field is set before the event is
                // raised, so handlers that read SimpleMode see the new value.
                var newModeSelected = (simpleMode != value);
                simpleMode = value;
                if (newModeSelected)
                {
                    OnModeChanged();
                }
            }
        }

        public string BackGround { get; set; }

        private void OnModeChanged()
        {
            if (modeChanged != null)
                modeChanged(this, new EventArgs());
        }

        public SelectedLanguage SelectedLanguage
        {
            get { return selectedLanguage; }
            set
            {
                selectedLanguage = value;
                // Every assignment, even of the same language, passes the culture from
                // LanguageHelper to the shared ResourceManager.
                ResourceManager.Instance.Culture = LanguageHelper.GetCultureInfo(value);
            }
        }

        public void Load(string fileName)
        {
            var serializer = new XmlSerializer(typeof(Options));
            // The handlers do nothing, so unknown elements or attributes in the file are passed
            // over and reading continues.
            serializer.UnknownNode += serializer_UnknownNode;
            serializer.UnknownAttribute += serializer_UnknownAttribute;
            using (var fs = new FileStream(fileName, FileMode.Open))
            using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                var loadedOptions = (Options)serializer.Deserialize(reader);
                SelectedLanguage = loadedOptions.SelectedLanguage;
                EnableSounds = loadedOptions.EnableSounds;
                // An empty or missing background in the file keeps the current one instead of
                // clearing it.
                BackGround = string.IsNullOrEmpty(loadedOptions.BackGround) ? BackGround : loadedOptions.BackGround;
                // If the loaded mode differs from the current one, this raises ModeChanged, and
                // GameManager starts a new game.
                SimpleMode = loadedOptions.SimpleMode;
            }
        }

        private static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e) { }

        private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e) { }

        public void Save(string fileName)
        {
            var serializer = new XmlSerializer(typeof(Options));
            using (TextWriter textWriter = new StreamWriter(fileName))
            {
                // The file is overwritten with every public read-write property.
                serializer.Serialize(textWriter, this);
            }
        }
    }
}
