/*
 * Exposes one shared PuzzleCardFactory, created on the first access of Instance.
 */
namespace Norterio.RushHour.Objects
{
    #region Namespaces

    using System.Xml.Serialization;

    #endregion

    public class PuzzleCardFactory
    {
        /// <summary>
        /// Guards creation so that concurrent first calls to Instance still produce a single
        /// object.
        /// </summary>
        private static readonly object padlock = new object();
        private static PuzzleCardFactory instance = null;

        /// <summary>
        /// Both handlers have empty bodies matching the XmlSerializer unknown-content event
        /// signatures.
        /// </summary>
        private void serializer_UnknownAttribute(
            object sender, XmlAttributeEventArgs e)
        {

        }

        private void serializer_UnknownNode(
            object sender, XmlNodeEventArgs e)
        {

        }

        /// <summary>
        /// Loads all of the puzzles into our game manager.
        /// </summary>
        public void LoadPuzzles()
        {
            var serializer = new XmlSerializer(typeof(GameManager));
        }

        public static PuzzleCardFactory Instance
        {
            get
            {
                // The lock is taken on every read, not only on first creation.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new PuzzleCardFactory();
                    }
                    return instance;
                }
            }
        }
    }
}
