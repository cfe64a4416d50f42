using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace BCF_Manager
{
    /// <summary>
    /// This class serve as a Class item for combobox item that include display value, index and image
    /// </summary>
    [System.Serializable]
    public class ComboBoxItem
    {
        /// <summary>
        /// Value that specified in combobox
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Stored as given; it does not follow the item's position in the list.
        /// </summary>
        public int Index {  get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// Constructor of ComboBoxItem that require value(object), index and image
        /// </summary>
        /// <param name="value"></param>
        /// <param name="index"></param>
        /// <param name="image"></param>
        public ComboBoxItem(object value, int index, Image image)
        {
            // Value must not be null, because ToString calls Value.ToString() for the displayed
            // text.
            Value = value;
            Index = index;  
            Image = image;
        }
        /// <summary>
        /// Override ToString method used by combobox to display the text
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>
    /// Collection wrapper around the items of a combobox.
    /// </summary>
    public class ComboCollection<TComboBoxItem> : CollectionBase
    {
        /// <summary>
        /// Items in the combobox
        /// </summary>
        public ComboBox.ObjectCollection ItemsBase { get; set; }

        /// <summary>
        /// Search on the Index for the value (e.g: value[index].Value)
        /// </summary>
        public ComboBoxItem this[int index]
        {
            // Items live in ItemsBase, and the inherited CollectionBase storage stays empty. The
            // cast throws if a non-ComboBoxItem was added to the combo box directly.
            get { return (ComboBoxItem)ItemsBase[index]; }
            // Replacing an item here does not raise UpdateItems.
            set { ItemsBase[index] = value; }
        }

        /// <summary>
        /// The occured value each time items in the combobox are changed
        /// </summary>
        public System.EventHandler UpdateItems;

        /// <summary>
        /// Adding ComboBoxItem to Combobox
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int Add(ComboBoxItem value)
        {
            // ItemsBase and UpdateItems must both be set. UpdateItems is called without a null
            // check, so a null handler throws after the item has already been added.
            int index = ItemsBase.Add(value);
            this.UpdateItems(this, null);
            return index;
        }

        /// <summary>
        /// Search for a specified ComboBoxItem on the combobox than return int value represent the index
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(ComboBoxItem value)
        {
            // Returns -1 when the item is absent.
            return ItemsBase.IndexOf(value);
        }

        /// <summary>
        /// Insert an item into a particular index in the combobox
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, ComboBoxItem value)
        {
            ItemsBase.Insert(index, value);
            this.UpdateItems(this, null);
        }

        /// <summary>
        /// Remove the specified ComboBoxItem from the combobox
        /// </summary>
        /// <param name="value"></param>
        public void Remove(ComboBoxItem value)
        {
            ItemsBase.Remove(value);
            this.UpdateItems(this, null);
        }

        /// <summary>
        /// Search for the combobox contain a specified ComboBoxItem
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(ComboBoxItem value)
        {
            return ItemsBase.Contains(value);
        }

        /// <summary>
        /// Counting items exist in the combobox
        /// </summary>
        /// <returns></returns>
        public int Count()
        { return ItemsBase.Count; }

        /// <summary>
        /// Remove all items in the combobox
        /// </summary>
        public void Clear()
        {
            ItemsBase.Clear();
            this.UpdateItems(this, null);
        }
    }
}
