/*
 * Pairs display text with any object; ToString returns only the text, so the object rides along
 * unseen.
 */
namespace TallaZa
{
    public class ComboBoxItemData
    {
        private readonly string _Item;
        public readonly object ItemData;
        public ComboBoxItemData(string item, object data)
        {
            _Item = item;
            ItemData = data;
        }
        public override string ToString()
        {
            return _Item;

        }
    }
}
