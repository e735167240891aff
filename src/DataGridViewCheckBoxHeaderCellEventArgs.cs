using System;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Event args for datagridview header checkbox.
    /// </summary>
    public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable after construction; Checked only reads it.
        /// </summary>
        bool _bChecked;    // flag indicating whether the header checbox is checked or not

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bChecked">Header Checked or not</param>
        public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked)
        {
            _bChecked = bChecked;
        }

        /// <summary>
        /// Gets the new checked status of the header
        /// </summary>
        public bool Checked
        {
            get { return _bChecked; }
        }
    }
}
