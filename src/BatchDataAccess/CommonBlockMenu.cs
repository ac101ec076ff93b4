namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Save Common Block Menu Args
    /// </summary>
    public struct CommonBlockMenu
    {
        /// <summary>
        /// Whether the Common Block has menus or not
        /// </summary>
        private bool hasMenu;

        /// <summary>
        /// Menu items array
        /// </summary>
        private CommonBlockMenuItem[] items;

        /// <summary>
        /// Gets or sets a value indicating whether Common Block has menus or not
        /// </summary>
        /// <value><c>true</c> if Common Block has menus; otherwise, <c>false</c></value>
        public bool HasMenu
        {
            get
            {
                return this.hasMenu;
            }

            set
            {
                // HasMenu can be changed independently of Items. Because this is a struct, setting
                // it on a copy leaves the original untouched.
                this.hasMenu = value;
            }
        }

        /// <summary>
        /// Gets Common Block menu item array
        /// </summary>
        public CommonBlockMenuItem[] Items
        {
            get
            {
                // Returns the stored array itself, so element changes are seen through every copy
                // of this struct.
                return this.items;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonBlockMenu" /> struct
        /// </summary>
        /// <param name="items">Menu items array</param>
        public CommonBlockMenu(CommonBlockMenuItem[] items)
        {
            // Always sets HasMenu to true, even for a null or empty array. Only
            // default(CommonBlockMenu) starts with HasMenu false and Items null.
            this.hasMenu = true;
            this.items = items;
        }
    }
}
