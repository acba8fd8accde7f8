/*
 * Plain data for one radio list option: caption, detail, icon name prefix, identifier and whether
 * it can be tapped.
 */
namespace SelteTec.UI.Factories.RadioSelection
{
    public class RadioSelectionListItem
    {
        public string Title { get; set; }
        public bool Disabled { get; set; }
        public int ID { get; set; }
        public string IconImagePrefix { get; set; }
        public string DetailText { get; set; }

        public RadioSelectionListItem()
        {
        }
    }
}
