/*
 * Property-grid view of a Screen that shows its index read-only and its title for editing, under
 * localized display names; a negative index on the owner shows as an empty value.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Properties;

namespace Garvanex.D2D.VideoWall
{
    public class ScreenUiProperties : UiProperties<Screen>
    {
        public ScreenUiProperties(Screen owner) : base(owner)
        { }

        [LocalizedDisplayName("ScreenUiProperties_Index", typeof(Garvanex.Properties.Resources))]
        public int? Index
        {
            get
            {
                if (Owner.Index < 0)
                    return null;
                return Owner.Index;
            }
        }

        [Category("Appearance")]
        [LocalizedDisplayName("ScreenUiProperties_Title", typeof(Garvanex.Properties.Resources))]
        public string Title
        {
            get { return Owner.Title; }
            set { Owner.Title = value; }
        }
    }
}
