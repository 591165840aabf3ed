/*
 * Describes a selectable skin whose display name comes from localized resources by id.
 */
namespace Norterio.RushHour.Objects
{
    using System.Drawing;
    using Norterio.Common.Localization;
    public class Skin : ISelecteable
    {
        #region Properties

        public string SkinNameResourceId { get; set; }

        public string SkinImageResourceId { get; set; }

        public string ResourcePostFix { get; set; }

        public string ImagesFolder { get; set; }

        #endregion

        public string Name 
        { 
            get
            {
                // Looked up on each read, so the name follows the current culture.
                return ResourceManager.Instance.GetString(this.SkinNameResourceId);
            }        
        }
       
        /// <summary>
        /// Always returns null.
        /// </summary>
        public Bitmap Image { get { return null; } }

        public string Id { get; set; }
    }
}
