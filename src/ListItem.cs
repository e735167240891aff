using System;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Raised when an item is added to a list; bSelected carries the item's selection state.
    /// </summary>
    public delegate void ItemAddedDelegate(ListItem item, bool bSelected); 

    public class ListItem
    {
        public string Text;
        public object Value;
        public object Tag; 

        public ListItem(string strText, object objValue)
        {
            Text = strText;
            Value = objValue;
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Equal when both Text and Value match. Value must be non-null on this instance, or the
        /// call throws. GetHashCode follows Text, so equal items land in the same hash bucket.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ListItem)
            {
                ListItem listItem = (ListItem)obj; 
                return ((this.Text == listItem.Text) && (this.Value.Equals(listItem.Value)));
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return (Text ?? "").GetHashCode();
        }
    }
}
